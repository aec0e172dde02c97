/*
 * Keeps one persistent instance that fades the screen to a color, loads a scene, and fades back
 * in. It draws a full-screen quad with GL each frame. The static LoadLevel overloads record the
 * target scene on the instance and start the Fade coroutine. IsFading stays true from then until
 * the fade-in ends, and further LoadLevel calls are ignored meanwhile. Because the object survives
 * scene loads, the same coroutine carries on into the new scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

// 서로 다른 씬간 전환하면서 화면을 페이드 효과를 사용하는  초간단 코드
// 정적 함수인 LoadLevel() 함수를 사용하여 페이드 효과와 씬 전환을 동시에 수행

public class AutoFade : MonoBehaviour
{
    // 유일성을 보장하기 위해 정적 변수로 선언
    public static AutoFade instance;

    // 페이드 효과에 사용할 머티리얼
    Material m_material;

    // 로딩할 다음 씬
    private int m_levelIndex;

    // 페이드 중임을 나타냄
    private bool m_isFading;

    /// <summary>
    /// When empty, Fade loads the scene by m_levelIndex instead.
    /// </summary>
    private string m_levelName = string.Empty;

    // Awake
    void Awake()
    {
        // 타이틀 씬에서 생성된 FaderManager 객체를 계속 사용하도록 Dont Destroy On Load() 함수 사용
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);

            // Custom/Plane 쉐이더 (프로젝트 폴더 밑에 반드시 놓아둬야 한다)
            var shader = Shader.Find("Custom/Plane");

            // 색상과 애플 채널값을 조절하기 위해 머티리얼 생성
            m_material = new Material(shader);
        }
        else if (instance != this)
        {
            // A second AutoFade, e.g. from revisiting the scene that holds it, destroys itself so
            // the first instance remains.
            Destroy(gameObject);
            return;
        }
    }

    // 정적 멤버 변수로 선언해서 클래스 이름.변수 형태로 변경
    public static bool IsFading
    {
        get { return instance.m_isFading; }
    }

    // 화면에 큰 사각형 그리기
    void DrawQuad(Color color, float alpha)
    {
        color.a = alpha;
        m_material.SetPass(0);

        GL.PushMatrix();// 모델뷰 행렬을 스택에 저장
        GL.LoadOrtho(); // 모델뷰 행렬을 직교 행렬로 변경
        GL.Begin(GL.QUADS); // 시작
        GL.Color(color); // 정점 색상
        // After LoadOrtho, coordinates 0 to 1 span the screen, so these four corners cover the
        // whole view.
        GL.Vertex3(0.0f, 0.0f, -1.0f);  // 그리기  
        GL.Vertex3(0.0f, 1.0f, -1.0f);
        GL.Vertex3(1.0f, 1.0f, -1.0f);
        GL.Vertex3(1.0f, 0.0f, -1.0f);
        GL.End();// 끝
        GL.PopMatrix(); // 모델뷰 행렬 복원
    }

    // 페이드 효과 구현 (코루틴 함수)
    IEnumerator Fade(float fadeOutTime, float fadeInTime, Color fadeColor)
    {
        // 페이드 아웃 구현 (어두워진다)
        float t = 0.0f;
        while (t < 1.0f)
        {
            // Drawing after WaitForEndOfFrame puts the quad over everything rendered that frame.
            // Each frame adds deltaTime / fadeOutTime: with a 0.5-second fade at 60 fps that is
            // about 0.033, so full color comes after about 30 frames.
            yield return new WaitForEndOfFrame();
            t = Mathf.Clamp01(t + Time.deltaTime / fadeOutTime);    // 시간값 갱신 
            DrawQuad(fadeColor, t); // 4각형 그리기
        }

        // 다른 씬을 로딩
        if (m_levelName != string.Empty)
        {
            SceneManager.LoadScene(m_levelName);
        }
        else
        {
            SceneManager.LoadScene(m_levelIndex);
        }
        // Waiting one frame lets the new scene start before the fade-in begins from t = 1.
        yield return null;

        // 페이드 인 구현 (밝아진다)
        while (t > 0.0f)
        {
            yield return new WaitForEndOfFrame();
            t = Mathf.Clamp01(t - Time.deltaTime / fadeInTime); // 시간값 갱신
            DrawQuad(fadeColor, t); // 4각형 그리기
        }

        // 페이드 종료
        m_isFading = false;
    }

    // 페이드 효과 시작 함수
    void StartFade(float fadeOutTime, float fadeInTime, Color fadeColor)
    {
        m_isFading = true;
        StartCoroutine(Fade(fadeOutTime, fadeInTime, fadeColor));
    }

    // 페이드 효과 + 문자열 형태의 씬 이름을 가진 다른 씬 전환 정적 함수
    // 씬 이름 외우기 귀찮을 때...
    public static void LoadLevel(string levelName, float fadeOutTime, float fadeInTime, Color fadeColor)
    {
        // 이미 페이드 중이면 무시
        if (IsFading) return;

        instance.m_levelName = levelName;

        instance.StartFade(fadeOutTime, fadeInTime, fadeColor);
    }

    // 페이드 효과 + 정수 형태의 번호(인덱스)를 가진 다른 씬 전환 정적 함수
    // 씬에 특정 인덱스 붙여서 사용하고 싶을 떄 편리 
    public static void LoadLevel(int levelIndex, float fadeOutTime, float fadeInTime, Color fadeColor)
    {
        // 이미 페이드 중이면 무시
        if (IsFading) return;

        instance.m_levelName = string.Empty;
        instance.m_levelIndex = levelIndex;
        instance.StartFade(fadeOutTime, fadeInTime, fadeColor);
    }

}
