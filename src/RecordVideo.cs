/*
 * Saves a JPEG screenshot every frame. It fixes Time.captureFramerate so game time advances
 * 1/frameRate per frame, e.g. 0.04 s at 25.
 */
using UnityEngine;

public class RecordVideo : MonoBehaviour
{
    public string folder = "SaveVideoCaptureScr";
    public int frameRate = 25;

    public string FileName = "Output";

    void Start()
    {
        Time.captureFramerate = frameRate;
        System.IO.Directory.CreateDirectory(folder);
    }

    void Update()
    {
        // The frame count is padded to four digits, e.g. Output_0042.jpg.
        string name = string.Format("{0}/" + FileName + "_{1:D04}.jpg", folder, Time.frameCount);
        ScreenCapture.CaptureScreenshot(name);
    }
}
