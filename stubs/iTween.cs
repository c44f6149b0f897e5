// Stand-in for the iTween asset: argument tables and the camera fade, kept as the fade's amount.
using System;
using System.Collections;

public class iTween
{
    public static float cameraFadeAmount;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void CameraFadeAdd() { }

    public static void CameraFadeTo(Hashtable args) { cameraFadeAmount = Convert.ToSingle(args["amount"]); }
}
