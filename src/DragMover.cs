/*
 * Lets the user drag a UI element, and an optional second object with it, by pointer movement,
 * then eases both back to their recorded rest positions when the drag ends.
 * setCurrentPositionToStart records those rest positions. The drag callbacks translate the objects
 * and keep deltaPos as the current offset from rest. On release, startMoveToStartPos starts a
 * coroutine that scales that offset toward zero and then fires onMovedToStart. Every entry point
 * except stopMove and setCurrentPositionToStart does nothing while on is false.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;


/// <summary>
/// Drag the UI to slide out from top. And go back to the top when released.
/// </summary>
public class DragMover : MonoBehaviour
{
    public GameObject subTarget = null;
    public Vector3 startingPosition;    // 처음 시작하는 위치
    public Vector3 deltaPos;            // 처음 위치에서의 조정치.
    public Vector3 subStartingPosition;    // 처음 시작하는 위치
    public Vector3 subDeltaPos;            // 처음 위치에서의 조정치.
    float movingtime = 0.5f;//이 값이 중요함. 슬라이드가 닫히는 중에 다시 클릭하면 오류 발생.
    public float sense = 1;
    public bool on = false;
    public UnityAction onMovedToStart = null;

    float ScreenToUIFactor = 1;

    /// <summary>
    /// Records the current positions as the rest positions the return animation aims for; until it
    /// runs, startingPosition keeps its serialized value.
    /// </summary>
    public void setCurrentPositionToStart()
    {
        startingPosition = this.transform.position;
        deltaPos = Vector3.zero;
        subDeltaPos = Vector3.zero;
        if(subTarget != null)
        {
            subStartingPosition = subTarget.transform.position;
        }
        
    }

    public void onStartDrag()
    {
        if (!on) return;

        stopMove();

        // Converts pointer pixels into world units. On a 1000-pixel-high screen an orthographic
        // camera gives 0.01, so a 50-pixel move with sense 1 becomes 0.5 units.
        ScreenToUIFactor = (Camera.main.orthographic ? 10f : 200f) / Screen.height;
        Debug.Log("* Screen to UI Factor set to " + ScreenToUIFactor);
    }

    public void onDragging(BaseEventData e)
    {
        if (!on) return;

        var data = (PointerEventData)e;
        var delta = (Vector3)(data.delta * ScreenToUIFactor * sense);
        delta.z = 0;
        this.transform.Translate(delta);
        if(subTarget != null)
        {
            subTarget.transform.Translate(delta);
        }

        // Stops any running return animation so it does not fight the drag.
        stopMove();

        deltaPos = transform.position - startingPosition;
    }

    IEnumerator startMoveToStartPosJob()
    {
        float t = 0.0f;

        bool moving = true;
        while (moving)
        {
            t += Time.deltaTime;
            if (t >= movingtime) 
            { 
                t = movingtime; 
                moving = false; 
            }


            // With start 1 and change -1, the eased factor scales the saved offset, carrying the
            // object from where it was released back toward rest. t is clamped so the last pass
            // uses the full duration.
            float velocity = Helper.Easer.quintOut(t, 1.0f, -1.0f, movingtime);
            transform.position = new Vector3(deltaPos.x * velocity, deltaPos.y * velocity, 0) + startingPosition;
            if (subTarget != null)
            {
                subTarget.transform.position = new Vector3(deltaPos.x * velocity, deltaPos.y * velocity, 0) + subStartingPosition;
            }

            yield return new WaitForEndOfFrame();
        }


        // Runs only after the loop completes; a stopMove before then cancels the coroutine, so the
        // callback is skipped.
        if (onMovedToStart != null) onMovedToStart.Invoke();
    }

    public void onDragEnd()
    {
        
        Debug.LogWarning("*** DragMover.onDragEnd() -- 드래그 종료");
        startMoveToStartPos();
    }

    public void CallDragEnd() // 누르기 중지. x 키눌러서 닫을때 쓰임.
    {
        Debug.LogWarning("*** DragMover.CallDragEnd() -- 강제로 드래그 멈춤");
        startMoveToStartPos();
    }

    public void startMoveToStartPos()
    {
        if (!on) return;

        stopMove();
        // The offset is taken again here because the position may have changed since the last drag
        // event.
        deltaPos = transform.position - startingPosition;
        StartCoroutine(startMoveToStartPosJob());
    }

    public void stopMove()
    {
        // Stops every coroutine on this component, not only the return animation.
        StopAllCoroutines();
    }
}
