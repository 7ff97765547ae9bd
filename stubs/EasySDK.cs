// Stand-in for EasySDK, a platform service (exit prompt, feedback page): it prints what it was
// asked; exit then quits the program.
using System;
using UnityEngine;

public static class EasySDK
{
    public static void CallExit() {
        Console.WriteLine("EasySDK: exit asked");
        Application.Quit();
    }
    public static void CallFeedBack() {
        Console.WriteLine("EasySDK: feedback page asked");
    }
}
