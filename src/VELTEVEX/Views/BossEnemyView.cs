/*
 * A boss whose health never drops below 1 from ReduceHealth, so CanDie turns true at 1; reaching
 * the path end does nothing.
 */
using Melsatra;

namespace VELTEVEX.Views
{
  public class BossEnemyView : EnemyView
  {
    public virtual bool CanDie
    {
      get { return _health <= 1; }
    }

    protected override void ReduceHealth(long damage)
    {
      base.ReduceHealth(damage);

      if (_health <= 0)
      {
        _health = 1;
      }
    }

    public override void EndPath()
    {
    }
  }
}
