/*
 * Demonstrates a DOTween sequence. The target rises to y 2 while turning for 1 s, then squashes
 * for 1 s, while a +4 move on x spans the whole 2 s. The sequence plays forward and back for 4
 * loops.
 */
using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour
{
    public Transform target;

    // Start is called before the first frame update
    void Start()
    {
        Sequence tweening = DOTween.Sequence();

        tweening.Append(target.DOMoveY(2, 1f));
        tweening.Join(target.DORotate(new Vector3(0, 135f, 0), 1f, RotateMode.Fast));
        tweening.Append(target.DOScaleY(0.2f, 1f));

        tweening.Insert(0, target.DOMoveX(4, tweening.Duration()).SetRelative());
        tweening.SetLoops(4, LoopType.Yoyo);
         
        

    }
}
