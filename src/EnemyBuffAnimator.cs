using System;
using System.Collections.Generic;

/// <summary>
/// Enemy skill buffs (Speed, Defence, Attack), shown one at a time: each active buff plays one
/// cycle of its "&lt;Type&gt;BuffLoop" in turn, like TowerBuffAnimator does for a tower's two
/// buffs. BuffNone shows nothing.
/// </summary>
public class EnemyBuffAnimator : SkeletonAnimator
{
    private static readonly string[] _buffOrder = new string[] { "Speed", "Defence", "Attack" };

    private HashSet<string> _activeBuffs = new HashSet<string>();
    private string _currentBuff;

    public void Init()
    {
        this.Init(string.Empty, string.Empty);

        this._activeBuffs.Clear();
        this._currentBuff = null;
        this.PlayAnimation("BuffNone", true);
    }

    /// <summary>
    /// The views call this on every refresh, so a buff already active changes nothing.
    /// </summary>
    public void CheckAddBuff(string buffType)
    {
        if (this._activeBuffs.Add(buffType) && this._currentBuff == null)
        {
            this.PlayBuff(buffType);
        }
    }

    /// <summary>
    /// A buff removed while it plays finishes its cycle, then the next active buff takes over.
    /// </summary>
    public void CheckRemoveBuff(string buffType)
    {
        if (this._activeBuffs.Remove(buffType) && this._activeBuffs.Count == 0)
        {
            this._currentBuff = null;
            this.PlayAnimation("BuffNone", true);
        }
    }

    private void PlayBuff(string buffType)
    {
        this._currentBuff = buffType;
        // Played as one-shot with a completion callback, so each cycle can choose the next buff.
        this.PlayAnimation(buffType + "BuffLoop", false, this.PlayNextBuff);
    }

    private void PlayNextBuff()
    {
        int current = Array.IndexOf(_buffOrder, this._currentBuff);
        for (int step = 1; step <= _buffOrder.Length; step++)
        {
            string next = _buffOrder[(current + step) % _buffOrder.Length];
            if (this._activeBuffs.Contains(next))
            {
                this.PlayBuff(next);
                return;
            }
        }
    }
}
