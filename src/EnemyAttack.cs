/*
 * Moves a projectile straight toward a target each frame, then on arrival damages the target's
 * ObstacleView, plays an optional impact effect and despawns itself through EffectManager. Seek
 * must supply the target and attack first. If the target is destroyed midway, the projectile still
 * flies to the target's last seen position.
 */
using Melsatra;
using VELTEVEX.Managers;
using UnityEngine;
using VELTEVEX.Views;

public class EnemyAttack : MonoBehaviour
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

    public Vector3 FirePointOffset;

    private int _attack;

	public GameObject impactEffect;
	public float speed = 400f;

	public void Seek (Transform target, int attack)
	{
		_target = target;
        _attack = attack;
	}

	void Update()
	{
        // A destroyed target compares equal to null in Unity, so the last stored position stays
        // the destination.
        if (_target != null)
        {
            _targetPosition = _target.position;
        }

		Vector3 dir = _targetPosition - transform.position;
		float distanceThisFrame = speed * Time.deltaTime;

		// The projectile arrives when the remaining gap fits in one step. For example, speed 400
		// at 0.02 s per frame steps 8 units, so a gap of 8 or less hits now instead of
		// overshooting.
		if (dir.magnitude <= distanceThisFrame)
		{
            HitTarget();
			return;
		}

		transform.Translate(dir.normalized * distanceThisFrame, Space.World);
	}

	public void HitTarget()
	{
        if (_target != null)
        {
            Damage(_target);
        }

        if (impactEffect)
        {
            EffectManager.SpawnEffect(impactEffect, _targetPosition, -1);
        }

        EffectManager.Despawn(gameObject);
	}
    
	public void Damage(Transform obstacle)
	{
        var obstacleView = obstacle.GetComponent<ObstacleView>();
        if (obstacleView != null)
        {
            obstacleView.TakeDamage(_attack);
        }
	}
}
