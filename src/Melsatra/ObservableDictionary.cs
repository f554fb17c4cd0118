using System.Collections.Generic;

namespace Melsatra
{
    /// <summary>
    /// A dictionary the game keeps its player collections in (UserService.UserTowerDict,
    /// UserEnemyDict); the game only reads and adds to it, as to any dictionary.
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public ObservableDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary)
        {
        }
    }
}
