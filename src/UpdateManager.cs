/*
 * Runs the startup gate before the game continues: a maintenance check first, then a version
 * check, both against ProcessManager's web endpoints. Init starts the maintenance coroutine, which
 * calls VersionCheck on success. The version coroutine then either hides panel_VersionCheck, shows
 * panel_update, or shows panel_error. isPassInspect records that the maintenance stage passed, so
 * OnClickRetry resumes at the stage that failed. Only the version request has a timeout, and it
 * must be cancelled once the response arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UpdateManager : MonoBehaviour
{

    public bool On;
    public GameObject panel_VersionCheck;
    public GameObject panel_checking;
    public GameObject panel_update;
    public GameObject panel_error;
    public GameObject panel_Inspect;
    public Text Text_Inspect;
    /// <summary>
    /// Compared with the server's version number in CheckUpdateJob.
    /// </summary>
    public const int currentVersion = 46;

    private string updateUrl = string.Empty;

    private bool isPassInspect;


    public void Init()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            On = true;
        }
        else
        {
            On = false;
        }
        On = true;

        if (On)
        {
            StartCoroutine(startinspectCheck());          
        }
        else
        {
            OnVersionCheckPassed();
        }
    }

    IEnumerator startinspectCheck()
    {
        panel_Inspect.SetActive(false);
        panel_VersionCheck.SetActive(true);
        panel_checking.SetActive(true);
        panel_update.SetActive(false);
        panel_error.SetActive(false);

        // 인스팩트 URL 이 없을 경우 무조건 통과시킴.
        if (!string.IsNullOrEmpty(ProcessManager.WEB_URL_INSPECT))
        {
            // header 설정.
            Dictionary<string, string> text_headers = new Dictionary<string, string>(); 
            text_headers.Add("Content-Type", "text/plain");

            // 빈 텍스트 전송.
            byte[] sending = System.Text.Encoding.UTF8.GetBytes(" ");

            // 전송.
            WWW req = new WWW(ProcessManager.WEB_URL_INSPECT, sending, text_headers);
            yield return req;

            // The one-second pause comes after the response and before it is examined, so the
            // checking panel stays up at least that long.
            yield return new WaitForSeconds(1f);

            // 받기에 실패할 경우.
            if (!string.IsNullOrEmpty(req.error))
            {
                Debug.Log("점검 정보를 받아오지 못함 + " + req.error);
                OnVersionCheckError();
            }
            else
            {
                string str = System.Text.Encoding.UTF8.GetString(req.bytes);
                var json = (Dictionary<string, object>)Facebook.MiniJSON.Json.Deserialize(str);

                Debug.Log("점검 정보 : " + str);

                if (json == null)
                {
                    OnVersionCheckError();
                    yield break;
                }

                string datetime = json["datetime"] as string;
                string message = json["message"] as string;
                // MiniJSON returns whole numbers as long, hence the cast through long. A status of
                // 0 passes, and any other value shows the server's message in the maintenance
                // panel and stops there.
                int status = (int)(long)json["status"];

                if (status == 0)
                {
                    isPassInspect = true;
                    VersionCheck();
                }
                else
                {
                    Text_Inspect.text = message;
                    panel_Inspect.SetActive(true);
                }
            }
        }
        else
        {
            isPassInspect = true;
            VersionCheck();
        }
    }

    void VersionCheck()
    {
        startVersionCheckJob();
    }

    void startVersionCheckJob()
    {
        // Arms a 10-second timer that stops all coroutines and shows the error panel.
        // CheckUpdateJob cancels it as soon as the response arrives.
        Invoke("NetTimeOutJob", 10f);
        StartCoroutine(CheckUpdateJob());
    }

    // 업데이트 체크.
    IEnumerator CheckUpdateJob()
    {
        panel_VersionCheck.SetActive(true);
        panel_checking.SetActive(true);
        panel_update.SetActive(false);
        panel_error.SetActive(false);

        int newVersion = 0;
        bool forceUpdate = true;
        string uploadDatetime = string.Empty;

        WWW req = new WWW(ProcessManager.WEB_URL_VERSIONCHECK);
        yield return req;

        CancelInvoke("NetTimeOutJob");

        yield return new WaitForSeconds(1f);

        // 네트워크 상태가 좋지 않아서 에러가 났을 경우.
        if (!string.IsNullOrEmpty(req.error))
        {
            OnVersionCheckError();
            yield break;
        }
        else
        {
            string str = System.Text.Encoding.UTF8.GetString(req.bytes);
            var json = (Dictionary<string, object>)Facebook.MiniJSON.Json.Deserialize(str);

            Debug.Log("버전 정보 해석 : " + str);

            if (json == null)
            {
                OnVersionCheckError();
                yield break;
            }

            newVersion = (int)(long)json["version"];
            updateUrl = json["FileURL"] as string;
            forceUpdate = ((int)(long)json["forced_upgrade"]) == 1;
            uploadDatetime = json["upload_datetime"] as string;
        }

        Debug.Log(newVersion + " / " + updateUrl + " //// " + forceUpdate + "////" + uploadDatetime);

        // An empty FileURL is treated as a failed check.
        if (updateUrl.Length == 0)
        {
            OnVersionCheckError();
            yield break;
        }


        // With currentVersion 46, server version 47 with forced_upgrade 1 shows the update panel.
        // Version 47 with forced_upgrade 0, or version 46, hides the check panel and lets the game
        // go on.
        if (currentVersion < newVersion && forceUpdate)
        {
            OnVersionCheckFailed();
        }
        else
        {
            OnVersionCheckPassed();
        }
    }

    public void NetTimeOutJob()
    {
        // Stops every coroutine on this component, including a version check still waiting for its
        // request.
        StopAllCoroutines();
        OnVersionCheckError();
    }

    public void OnVersionCheckError()
    {
        panel_checking.SetActive(false);
        panel_error.SetActive(true);
    }

    public void OnVersionCheckFailed()
    {
        panel_checking.SetActive(false);
        panel_error.SetActive(false);
        panel_update.SetActive(true);
    }

    /// <summary>
    /// Hides the whole version-check panel, which ends the startup gate.
    /// </summary>
    public void OnVersionCheckPassed()
    {
        panel_VersionCheck.SetActive(false);
    }

    // Retry 버튼.
    public void OnClickRetry()
    {
        if (isPassInspect)
        {
            startVersionCheckJob();
        }
        else
        {
            StartCoroutine(startinspectCheck());
        }
    }

    public void OnClickExit()
    {
        GameManager.Instance.QuitGameAfterAd();
    }

    public void OnClickUpdate()
    {
        // Opens the FileURL read from the last version response.
        Application.OpenURL(updateUrl);
    }
}
