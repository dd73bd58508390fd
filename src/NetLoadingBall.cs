/*
 * Animates a bounce on this object. Move squeezes it, lifts it 60 units, drops it back and
 * restores its scale, then runs an optional callback. Refresh returns it to its resting pose and
 * removes leftover tweens, so a new Move starts from a clean state.
 */
using UnityEngine;

public class NetLoadingBall : MonoBehaviour
{
    private bool isInit = false;
    private Vector3 positionFrom = Vector3.zero;
    private Vector3 positionTo = Vector3.zero;

    // Use this for initialization
    private void Start()
    {
        if (!isInit)
        {
            positionFrom = gameObject.transform.localPosition;
            // The top of the hop is 60 local units above the starting point; a start at y 100
            // gives a peak at y 160.
            positionTo = new Vector3(positionFrom.x, positionFrom.y + 60, positionFrom.z);
            isInit = true;
        }
    }

    // Update is called once per frame
    private void Update()
    {

    }

    public void Refresh()
    {
        if (!isInit)
        {
            // Before initialization, Refresh only records the current position as the resting one.
            // It does not touch scale or tweens.
            Start();
        }
        else
        {
            gameObject.transform.localPosition = positionFrom;
            // Snaps back to the resting pose first, because tweens removed midway would otherwise
            // leave the object moved or shrunk.
            gameObject.transform.localScale = scaleFrom;
            TweenScale[] scales = gameObject.GetComponents<TweenScale>();
            if (scales != null && scales.Length > 0)
            {
                for (int i = 0; i < scales.Length; i++)
                {
                    // Destroy removes these components at the end of the frame rather than
                    // immediately.
                    Destroy(scales[i]);
                }
            }
            TweenPosition[] pos = gameObject.GetComponents<TweenPosition>();
            if (pos != null && pos.Length > 0)
            {
                for (int i = 0; i < pos.Length; i++)
                {
                    Destroy(pos[i]);
                }
            }
        }
    }

    /// <summary>
    /// These values are shared by every instance: full size at rest and 0.6 when squeezed.
    /// </summary>
    private static Vector3 scaleFrom = Vector3.one;
    private static Vector3 scaleTo = new Vector3(0.6f, 0.6f, 0.6f);

    public void Move()
    {
        Move(null);
    }

    public void Move(EventDelegate.Callback callback)
    {
        // With these times a full Move takes 0.48 seconds: 0.08 to squeeze, 0.16 to rise, 0.16 to
        // fall and 0.08 to restore.
        float timeup = 0.08f;
        float timedown = 0.16f;
        // Each stage starts in the delegate of the stage before it. Scale and position tweens run
        // side by side during the rise and during the fall.
        TweenUtil.AddTweenScale(gameObject, scaleFrom, scaleTo, timeup, delegate()
        {
            TweenUtil.AddTweenScale(gameObject, scaleTo, scaleFrom, timedown, delegate()
            {

            });
            TweenUtil.AddTweenPosition(gameObject, positionFrom, positionTo, timedown, delegate()
            {
                // During the fall the object moves down while shrinking again over 0.16 seconds.
                // The final 0.08-second restore then calls callback when one was given.
                TweenUtil.AddTweenPosition(gameObject, positionTo, positionFrom, timedown, delegate()
                {
                    TweenUtil.AddTweenScale(gameObject, scaleTo, scaleFrom, timeup, delegate()
                    {
                        if (callback != null)
                        {
                            callback();
                        }
                    });
                });
                TweenUtil.AddTweenScale(gameObject, scaleFrom, scaleTo, timedown, delegate()
                {

                });
            });

        });
    }


}
