/*
 * Fades this object's Image alpha out and back in, one second each way, for as long as the
 * component is enabled. OnEnable starts the loop and OnDisable stops it. The Image's colour is
 * read once when the loop starts, and every later frame writes that colour back with a new alpha.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DealerPanel : MonoBehaviour
{
  private Image panel;

  private Color effColor;

  public bool enabledstat = false;

  private void OnEnable()
  {
    StartCoroutine(this.panelEffectColorStarter());
  }

  private void OnDisable()
  {
    this.StopAllCoroutines();
  }

  private IEnumerator panelEffectColorStarter()
  {
    panel = GetComponent<Image>();
    var startcolor = this.panel.color;
    effColor = new Color(startcolor.r, startcolor.g, startcolor.b, 1.0f);
    // The counter is never advanced, so the out/in pair repeats until OnDisable stops the
    // coroutines.
    for (float t = 0; t < 3600; t += 0)
    {
      yield return this.panelEffectColorFadeJob(true);
      yield return this.panelEffectColorFadeJob(false);
    }
  }

  private IEnumerator panelEffectColorFadeJob(bool fadeOut)
  {
    float timeCounter = 0;
    while (timeCounter < 1)
    {
      yield return new WaitForEndOfFrame();
      timeCounter += Time.deltaTime;
      // Clamping means the last frame of each fade is evaluated at exactly the one-second end.
      if (timeCounter >= 1)
        timeCounter = 1;

      // Fading out passes 1 and -1, fading in passes 0 and 1, both over a duration of 1.
      float value = Helper.Easer.linear(timeCounter, fadeOut ? 1 : 0, fadeOut ? -1 : 1, 1.0f);
      effColor.a = value;
      this.panel.color = effColor;
    }
  }
}
