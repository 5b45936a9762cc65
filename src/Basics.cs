/*
 * Sets up DOTween on start and makes two cubes bounce forever, yoyo style, between where they
 * start and an offset of (-2, 2, 0) from there.
 */
using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour
{
    public Transform cubeA;
    public Transform cubeB;

    // Start is called before the first frame update
    void Start()
    {
        DOTween.Init(recycleAllByDefault: false, useSafeMode: true, logBehaviour: LogBehaviour.ErrorsOnly);

        cubeA.DOMove(new Vector3(-2, 2f, 0), 1)
            .SetRelative()
            .SetLoops(-1, LoopType.Yoyo);

        // This tween does the same thing as cubeA's, but builds it from a getter and a setter for
        // the position.
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2f, 0), 1)
            .SetRelative()
            .SetLoops(-1, LoopType.Yoyo) ;

    }
}
