/*
 * Plain record of an enemy skill buff: type, amount and duration.
 */
namespace VELTEVEX.Views
{
  public class EnemySkillBuff
  {
    public string EnemySkillType;
    public float Amount;
    public float Duration;
  }
}
