using UnityEngine;

public enum SwipeDirection { Left, Right }

/// <summary>
/// Sits on Swipe_Panel, so swipes count only while that panel is active. A swipe is the pointer going
/// down and coming up at least 50 pixels to the left or right, more across than up or down.
/// </summary>
public class SwipeManager : MonoBehaviour
{
    private static SwipeManager instance;
    private Vector3 downPosition;
    private SwipeDirection? swipe;
    public static SwipeManager Instance{ get { return instance; } }

    void Awake()
    {
        instance = this;
    }

    // The swipe is kept for one frame only, since the carousel steps on every frame it is seen.
    void Update()
    {
        swipe = null;
        if (Input.GetMouseButtonDown(0))
        {
            downPosition = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0))
        {
            Vector3 move = Input.mousePosition - downPosition;
            if (System.Math.Abs(move.x) >= 50 && System.Math.Abs(move.x) > System.Math.Abs(move.y))
            {
                swipe = move.x < 0 ? SwipeDirection.Left : SwipeDirection.Right;
            }
        }
    }

    public bool IsSwiping(SwipeDirection direction)
    {
        return gameObject.activeInHierarchy && swipe == direction;
    }
}
