/*
 * Adds clip names used by the static caster enemy to the shared enemy animation names.
 */
namespace VELTEVEX.Views
{
    public class StaticEnemyAnimationType : EnemyAnimationType
    {
        public const string CastSpell = "CastSpell";
        public const string SummonElementi = "SummonElementi";
        public const string SummonElementus = "SummonElementus";
        public const string AttackFrozen = "AttackFrozen";
    }
}
