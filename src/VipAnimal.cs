/*
 * Runs the first Animator found on this object or its children on unscaled time.
 */
using UnityEngine;

public class VipAnimal : MonoBehaviour
{
    Animator ator;
    private void Start()
    {
        ator = transform.GetComponentInChildren<Animator>();
        ator.updateMode = AnimatorUpdateMode.UnscaledTime;
    }

}
