/*
 * Shows a looping buff effect for Speed and Attack, tracked as flags in CurrentBuffDict with a
 * count of active ones. The first buff shows the object and plays its one-shot animation; each
 * completion either replays it or moves to the other active buff. When the count reaches zero it
 * plays BuffNone and hides the object once that completes.
 */
using System.Collections.Generic;

using UnityEngine;

public class TowerBuffType
{
    public const string Speed = "Speed";
    public const string Attack = "Attack";
}

public class TowerBuffAnimator : SkeletonAnimator
{
    /// <summary>
    /// Every read and change of the flags, count and current buff happens under this lock.
    /// </summary>
    private object _buffLock = new object();
    public Dictionary<string, bool> CurrentBuffDict = new Dictionary<string, bool>
    {
        {TowerBuffType.Attack, false },
        {TowerBuffType.Speed, false }
    };

    private int _currentBuffCount;
    private string _currentBuff;

    public void Init()
    {
        this.Init(string.Empty, string.Empty);

        // After Init the object hides itself once BuffNone finishes.
        this.PlayAnimation(TowerBuffAnimationType.BuffNone, false, () => {
            this.gameObject.SetActive(false);
        });
    }

    public void CheckAddBuff(string buffType)
    {
        lock (this._buffLock)
        {
            // Only Speed and Attack are keys, so other strings throw; re-adding an active buff
            // changes nothing, keeping the count between 0 and 2.
            if (!this.CurrentBuffDict[buffType])
            {
                this.CurrentBuffDict[buffType] = true;

                this._currentBuffCount += 1;

                // A second buff does not interrupt the current animation; the switch waits for its
                // next completion.
                if (this._currentBuffCount == 1)
                {
                    this._currentBuff = buffType;

                    this.gameObject.SetActive(true);

                    // Builds SpeedBuffLoop or AttackBuffLoop from the buff type.
                    this.PlayAnimation(this._currentBuff + "BuffLoop", false, LoopBuffAnimation);
                }
            }
        }
    }

    private void LoopBuffAnimation()
    {
        lock (this._buffLock)
        {
            // Example: Speed active, Attack added; at Speed's completion the count is 2, so the
            // else branch moves to Attack, and the next completion moves back.
            if (this._currentBuffCount == 1 &&
                this.CurrentBuffDict[this._currentBuff])
            {
                this.PlayAnimation(this._currentBuff + "BuffLoop", false, LoopBuffAnimation);
            }
            else
            {
                switch (this._currentBuff)
                {
                    case TowerBuffType.Speed:
                        if (this.CurrentBuffDict[TowerBuffType.Attack])
                        {
                            this._currentBuff = TowerBuffType.Attack;

                            this.PlayAnimation(this._currentBuff + "BuffLoop", false, LoopBuffAnimation);
                        }
                        break;
                    case TowerBuffType.Attack:
                        if (this.CurrentBuffDict[TowerBuffType.Speed])
                        {
                            this._currentBuff = TowerBuffType.Speed;

                            this.PlayAnimation(this._currentBuff + "BuffLoop", false, LoopBuffAnimation);
                        }
                        break;
                }
            }
        }
    }

    public void CheckRemoveBuff(string buffType)
    {
        lock (this._buffLock)
        {
            if (this.CurrentBuffDict[buffType])
            {
                this.CurrentBuffDict[buffType] = false;

                this._currentBuffCount -= 1;

                if (this._currentBuffCount == 0)
                {
                    this.StopAnimation();

                    // Replaces the callback, so LoopBuffAnimation is not called again until a buff
                    // is added.
                    this.PlayAnimation(TowerBuffAnimationType.BuffNone, false, () => {
                        this.gameObject.SetActive(false);
                    });
                }
            }
        }
    }
}
