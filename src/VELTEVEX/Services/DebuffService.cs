/*
 * Debuff holds a type name, an amount and a duration; DebuffType lists four type names whose
 * values match their constant names.
 */
namespace VELTEVEX.Services
{
    public class Debuff
    {
        public string DebuffType;
        public float Amount;
        public float Duration;
    }

    public class DebuffType
    {
        public const string Stun = "Stun";
        public const string Freeze = "Freeze";
        public const string Speed = "Speed";
        public const string Defence = "Defence";
    }
}
