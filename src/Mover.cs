/*
 * Moves a GameObject between two positions over a set time with an easing, as a component added to
 * that object. NewAction builds the move's parameters and attach adds the component with them.
 * Update then advances the clock and sets the position each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class Mover : MonoBehaviour
{
    public class Parameters
    {
        public Vector3 positionFrom;
        public Vector3 positionTo;
        public float timeLength;
        public Helper.EASING easing;
        public UnityAction onMovingDone;
    }

    private GameObject movingTarget;
    private Parameters param;
    List<Parameters> paramList;

    private float movingTime = 0;

    public static Parameters NewAction(Vector3 from, Vector3 to, float fullLength, Helper.EASING easingOption, UnityAction onDone = null)
    {
        return new Parameters() { positionFrom = from, positionTo = to, timeLength = fullLength, easing = easingOption, onMovingDone = onDone };
    }

    /// <summary>
    /// Adds a new Mover on each call, so repeated calls stack several movers on the same object.
    /// </summary>
    public static Mover attach(GameObject target, Parameters option)
    {
        Mover mover = target.AddComponent<Mover>();
        mover.movingTarget = target;
        mover.param = option;
        return mover;
    }

    void Update()
    {
        // The clock advances even while the target is inactive, so an inactive period still uses
        // up the move time without moving the object.
        if (movingTime < param.timeLength)
        {
            movingTime += Time.deltaTime;

            if (this.movingTarget != null && this.movingTarget.activeInHierarchy)
            {
                movingJob();
            }

            if (movingTime >= param.timeLength)
            {
                // Clamping to timeLength makes the outer check fail from then on, so onMovingDone
                // fires once. For example, with a 0.5s move, a frame that reaches 0.52 clamps to
                // 0.5 and runs the callback.
                movingTime = param.timeLength;
                if (param.onMovingDone != null)
                    param.onMovingDone();
            }
        }
    }

    private void movingJob()
    {
        movingTarget.transform.position = Helper.Easer.getCurrentPosition(param.positionFrom, param.positionTo, param.easing, movingTime, param.timeLength);
    }

}
