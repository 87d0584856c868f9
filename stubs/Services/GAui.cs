// Stand-in for the GUI Animator asset's GAui: the move-in shows its object, the move-out hides it;
// no animation is played.
using UnityEngine;

namespace GUIAnimator
{
}

public class GAui : MonoBehaviour
{
    public void MoveIn()
    {
        gameObject.SetActive(true);
    }

    public void MoveOut()
    {
        gameObject.SetActive(false);
    }

    public void Reset()
    {
        // Back to the start of its animation: with no animation played, its object stays as it is.
    }
}
