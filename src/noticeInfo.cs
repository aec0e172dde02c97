/*
 * Plain data holder for a notice entry: an index plus image and link URL strings, with no
 * behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class noticeInfo
{
    public int index { get; set; }
    public string image_url { get; set; }
    public string link_url { get; set; }
}
