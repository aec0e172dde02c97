/*
 * Detects horizontal swipes from mouse input and reports them as fractions of the screen width.
 * Each held frame fires OnDragged with that frame's movement, or OnDraggedZero when the movement
 * is under moveThreshold. Release fires OnDragEnd with the total movement since the press.
 * Detection starts in Start and can be paused with StopDetect.
 */
using UnityEngine;
using UnityEngine.Events;

/*
    좌우 스와이프 이벤트 감지.
*/
public class GestureDetector : MonoBehaviour
{
    private bool alive = false;

    private Vector2 posStart;
    private Vector2 posNew;
    private Vector2 posOld;

    public UnityAction OnDraggedZero;
    public UnityAction<float> OnDragged;
    public UnityAction<float> OnDragEnd;

    public float moveThreshold = 0.01f;

    void Start()
    {
        StartDetect();
    }

    public void StartDetect()
    {
        alive = true;
    }

    public void StopDetect()
    {
        alive = false;
    }

    float getNormalizedDelta(float start, float end)
    {
        // On a 1000-pixel-wide screen a 5-pixel move gives 0.005, which is below the default 0.01
        // threshold, so 0 is returned; a 20-pixel move gives 0.02.
        float val = (end - start) / Screen.width;
        if (Mathf.Abs(val) < moveThreshold)
        {
            return 0.0f;
        }
        return val;
    }
    void Update()
    {
        if (!alive) return;

        // The press frame only records the start position, so per-frame deltas begin on the next
        // frame.
        if (Input.GetMouseButtonDown(0))
        {
            posStart = Input.mousePosition;
            posNew = posStart;
        }
        else if (Input.GetMouseButton(0))
        {
            posOld = posNew;
            posNew = Input.mousePosition;

            float delta = getNormalizedDelta(posOld.x, posNew.x);

            if (delta == 0.0f)
            {
                if (OnDraggedZero != null) OnDraggedZero.Invoke();
            }
            else
            {
                if (OnDragged != null) OnDragged.Invoke(delta);
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (OnDragEnd != null)
            {
                // Total movement runs from the press position to the last position sampled while
                // held; a total under the threshold fires nothing.
                float finalDelta = getNormalizedDelta(posStart.x, posNew.x);

                if (finalDelta != 0) OnDragEnd.Invoke(finalDelta);
            }
        }
    }
}
