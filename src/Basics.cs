using UnityEngine;
using DG.Tweening;

/// <summary>
/// DOTween intro sample animating two cubes.
/// </summary>
public class Basics : MonoBehaviour
{
	public Transform cubeA;
	public Transform cubeB;

	void Start()
	{
		// Safe mode is on, so tweens whose targets are destroyed are dropped quietly.
		DOTween.Init(recycleAllByDefault: false, useSafeMode: true, logBehaviour: LogBehaviour.ErrorsOnly);

		// Simple cube animation
		cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
		// Same as above but done with a To tween
		DOTween
			.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1)
			.SetRelative()
			.SetLoops(-1, LoopType.Yoyo);
	}
}
