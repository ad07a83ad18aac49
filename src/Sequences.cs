/*
 * The target rises and turns for 1 s, then flattens for 1 s. A relative X move spans both seconds,
 * and the whole sequence yoyos 4 times.
 */
using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour
{
	public Transform target;

	void Start()
	{
		Sequence s = DOTween.Sequence();
		s.Append(target.DOMoveY(2, 1));
		s.Join(target.DORotate(new Vector3(0, 135, 0), 1));
		s.Append(target.DOScaleY(0.2f, 1));
		s.Insert(0, target.DOMoveX(4, s.Duration()).SetRelative());
		s.SetLoops(4, LoopType.Yoyo);
	}
}
