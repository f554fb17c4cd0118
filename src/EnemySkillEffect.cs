/*
 * Flies an enemy skill projectile to a target and applies the skill to the target's TowerView on
 * impact. Seek chooses the motion. When Curved is set, two DOTween tweens move X and Y separately,
 * the Y tween's completion calls HitTarget, and Update only turns the sprite. Otherwise Update
 * steps straight toward the target with growing speed. HitTarget spawns the impact effect at the
 * child renderer's sorting order and despawns the object.
 */
using Melsatra;
using VELTEVEX.Business;
using VELTEVEX.Managers;
using VELTEVEX.Views;
using DG.Tweening;
using UnityEngine;

public class EnemySkillEffect : MonoBehaviour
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

    private UpdateManager _UpdateManager;
    public UpdateManager UpdateManager
    {
        get
        {
            if (_UpdateManager == null)
            {
                _UpdateManager = SC.Resolve<UpdateManager>();
            }
            return _UpdateManager;
        }
    }

    private Transform _target;
	private Vector3 _targetPosition;
    private float _currentAcceleration;

    public float travelSpeed = 100f;
	public float Acceleration = 0;
	public bool Curved = false;
    public bool NoRotation = false;

    public Vector3 FirePointOffset;
	public GameObject impactEffect;

    public EnemySkill EnemySkill { get; set; }

    public void Seek (Transform target, EnemySkill enemySkill)
	{
        _currentAcceleration = 0;
		_target = target;
        EnemySkill = enemySkill;

        if (Curved && _target != null)
        {
            _targetPosition = _target.position;
            // Duration grows with both distance and travelSpeed; for example, 500 units at
            // travelSpeed 1 gives 1 second.
            float duration = (_targetPosition - transform.position).magnitude * travelSpeed / 500;
            // Opposite eases on the two axes bend the path. For a lower target, X leads with
            // OutQuad while Y lags with InQuad; for a higher target it is the reverse.
            transform.DOMoveX(_targetPosition.x, duration).SetEase(_targetPosition.y < transform.position.y ? Ease.OutQuad : Ease.InQuad);
            transform.DOMoveY(_targetPosition.y, duration).SetEase(_targetPosition.y < transform.position.y ? Ease.InQuad : Ease.OutQuad).OnComplete(()=>
            {
                HitTarget();
            });
        }
	}

	void Update()
	{
        if (_target != null)
        {
            _targetPosition = _target.position;
        }

		Vector3 dir = _targetPosition - transform.position;

        if (!Curved)
        {
		    float distanceThisFrame = travelSpeed * Time.deltaTime;
            // The step factor starts at 1 and rises by Acceleration every frame; for example,
            // Acceleration 0.1 gives 1, 1.1 and 1.2 across the first three frames.
            distanceThisFrame *= 1 + _currentAcceleration;
            _currentAcceleration += Acceleration;

			if (dir.magnitude <= distanceThisFrame)
			{
				HitTarget();
				return;
			}

			transform.Translate(dir.normalized * distanceThisFrame, Space.World);
        }

        if (!NoRotation)
        {
            // The sprite faces the straight line to the target, even while a curved tween is
            // running.
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
	}

	public void HitTarget()
	{
		if (_target != null)
		{
			HitTower(_target);
		}

		EffectManager.SpawnEffect(impactEffect, _targetPosition, GetComponentInChildren<Renderer>().sortingOrder);
		EffectManager.Despawn(gameObject);
	}
    
	public void HitTower(Transform tower)
	{
		var towerView = tower.GetComponent<TowerView>();
		if (towerView != null)
		{
			towerView.TakeEnemySkill(EnemySkill);
		}
	}
}
