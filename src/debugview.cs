/*
 * Keeps a static handle to the most recently awakened instance, so other code can append lines to
 * an on-screen Text log capped at 1500 characters.
 */
using UnityEngine;
using UnityEngine.UI;

public class debugview : MonoBehaviour
{
    public static debugview view;
    public Text debugtext;

    void Awake()
    {
        view = this;
    }

	// Use this for initialization
	void Start ()
    {
		
	}
	
    public void put(string content)
    {
        string result = debugtext.text + content + "\n";
        int length = result.Length;
        const int maxLength = 1500;
        // Keeps only the newest 1500 characters. For example, 1510 characters in total drops the
        // first 10, which can cut a line midway.
        if(length > maxLength)
        {
            result = result.Substring(length - maxLength, maxLength);
        }
        debugtext.text = result;
    }
}
