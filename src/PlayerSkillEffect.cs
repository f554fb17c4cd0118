/*
 * Plays a player skill at a map position and applies it to every enemy within its radius.
 * TriggerEffect stores the map view and callback, then runs DoSkillImpact either when
 * SkillAnimator's Init callback fires or at once if there is no animator. DoSkillImpact hits
 * enemies, shakes the map, spawns impact effects, runs the callback and despawns the object.
 */
using System;
using Melsatra;
using VELTEVEX.Business;
using VELTEVEX.Managers;
using VELTEVEX.Views;
using UnityEngine;

public class PlayerSkillEffect : MonoBehaviour
{
    private EffectManager _EffectManager;
    public EffectManager EffectManager
    {
        get
        {
            if (_EffectManager == null)
            {
                _EffectManager = SC.Resolve<EffectManager>();
            }
            return _EffectManager;
        }
    }

    public EffectAnimator SkillAnimator;
    public EffectAnimator SkillGroundAnimator;
    public GameObject ImpactEffect;
    public GameObject ImpactGroundEffect;

    public UserPlayerSkill UserPlayerSkill { get; set; }

	private MapView _mapView;
	private Action _cb;

    public bool TriggerEffect(MapView mapView, UserPlayerSkill userPlayerSkill, Vector3 position, Action cb = null)
	{
        _cb = cb;
        _mapView = mapView;

        transform.position = position;

        UserPlayerSkill = userPlayerSkill;

		if (SkillAnimator != null)
		{
            // Impact is deferred to the animator's callback, so UserPlayerSkill and _mapView must
            // already be set above this point.
            SkillAnimator.Init(() =>
            {
                DoSkillImpact();
            });
		}
		else
		{
            DoSkillImpact();
		}

        if (SkillGroundAnimator != null)
        {
            SkillGroundAnimator.Init(string.Empty, string.Empty);
            SkillGroundAnimator.PlayAnimation("animation", false, null, null);
        }

        return true;
    }

    public void DoSkillImpact()
    {
        // Radius is scaled by 66.5, so Radius 2 searches a sphere of 133 units. Only colliders
        // tagged Enemy that carry an EnemyView take the skill.
        var cols = Physics.OverlapSphere(transform.position, UserPlayerSkill.CurrentPlayerSkillUpgrade.Radius * 66.5f);

        foreach (var col in cols)
        {
            if (col.tag == "Enemy")
            {
                var enemy = col.GetComponent<EnemyView>();
                if (enemy != null)
                {
                    enemy.TakePlayerSkill(UserPlayerSkill);
                }
            }
        }

        _mapView.ShowMapShakeEffect(UserPlayerSkill);

        if (ImpactEffect != null)
        {
            EffectManager.SpawnEffect(ImpactEffect, transform.position, GetComponentInChildren<Renderer>().sortingOrder);
        }
        if (ImpactGroundEffect != null)
        {
            EffectManager.SpawnEffect(ImpactGroundEffect, transform.position, -1);
        }

        if (_cb != null)
        {
            // The callback is cleared before it runs, so it fires at most once per TriggerEffect
            // even if DoSkillImpact is called again.
            var cb = _cb;
            _cb = null;
            cb();
        }

        EffectManager.Despawn(gameObject);
    }
}
