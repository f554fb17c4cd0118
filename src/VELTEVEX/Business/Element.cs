using UnityEngine;

namespace VELTEVEX.Business
{
    /// <summary>
    /// Values for Tower.Element, TowerSkill.Element and Enemy.Element, and how they fare against
    /// each other: Fire beats Ice, Ice beats Lightning, Lightning beats Fire.
    /// </summary>
    public class Element
    {
        public const string Normal = "Normal";
        public const string Fire = "Fire";
        public const string Ice = "Ice";
        public const string Lightning = "Lightning";

        private static readonly string[] _elementCycle = new string[] { Fire, Ice, Lightning };

        /// <summary>
        /// Damage factor of an attack of one element on a target of another: 2 when the attack
        /// beats the target, 0.5 when the target beats the attack, 1 otherwise (same element, or
        /// Normal on either side).
        /// </summary>
        public static float GetElementAttRatio(string attackElement, string targetElement)
        {
            int attack = System.Array.IndexOf(_elementCycle, attackElement);
            int target = System.Array.IndexOf(_elementCycle, targetElement);

            if (attack < 0 || target < 0 || attack == target)
            {
                return 1f;
            }

            // Each element beats the next one in the cycle.
            return (attack + 1) % _elementCycle.Length == target ? 2f : 0.5f;
        }

        /// <summary>
        /// One of Fire, Ice and Lightning, each equally likely.
        /// </summary>
        public static string GetRandomElement()
        {
            return _elementCycle[Random.Range(0, _elementCycle.Length)];
        }
    }
}
