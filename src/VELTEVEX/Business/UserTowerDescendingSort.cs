/*
 * Compares two UserTower objects by the TowerId of their Tower references, returning -1, 1 or 0,
 * so a sort puts smaller ids first.
 */
using System.Collections.Generic;

namespace VELTEVEX.Business
{
    public class UserTowerDescendingSort : IComparer<UserTower>
    {
        public int Compare(UserTower userTower1, UserTower userTower2)
        {
            // Both Tower references must be non-null, or this throws.
            if (userTower1.Tower.TowerId < userTower2.Tower.TowerId)
            {
                return -1;
            }
            else if (userTower1.Tower.TowerId > userTower2.Tower.TowerId)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }
}
