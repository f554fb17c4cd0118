/*
 * Names the damage buff types and holds one buff's type, duration, amount, remaining count and
 * period.
 */
namespace VELTEVEX.Views
{
  public class DamageBuffType
  {
    public const string FireRedBuff = "FireRedBuff";
    public const string FireGreenBuff = "FireGreenBuff";
  }

  public class DamageBuff
  {
    public string DamageBuffType;
    public float Duration;
    public double Amount;
    public int DamageRemainCount;
    public float DamagePeriod;
  }
}
