using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;

#if UNITY_IOS && !UNITY_EDITOR
#endif

public class TrailControl : MonoBehaviour
{
    public TrailRenderer _trailRenderer;

    public Animator _animator;

    void Start()
    {
        if(_animator != null)
        {
            _trailRenderer.sortingLayerName = "Canvas";
            _trailRenderer.sortingOrder = 6;
        }
        else
        {
            _trailRenderer.sortingLayerName = "Mask";
            _trailRenderer.sortingOrder = 1;
        }
    }

    void OnEnable()
    {
        if (_animator != null)
        {
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                _animator.SetTrigger("Left");
            }
            else
            {
                _animator.SetTrigger("Right");
            }
        }

    }
}
