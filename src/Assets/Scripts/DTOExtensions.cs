/*
 * Extension methods on DateDTO that measure time since its startTime. Now stamps startTime with
 * DateTimeExtensions.DateTimeToUnixTimeStamp. The other methods subtract that stamp from the
 * current one and multiply by 0.001, so stamps are treated as milliseconds and results are given
 * in seconds.
 */
using UnityEngine;
using System;


public static class DTOExtensions {

    public static bool IsExceeded(this DateDTO date, float timeToCheck) {

        DateTime now = DateTime.Now;
        float diff = DateTimeExtensions.DateTimeToUnixTimeStamp(now) - date.startTime;
        //to second
        diff *= 0.001f;

        return diff >= timeToCheck;
    }

    public static void Now(this DateDTO date) {
        DateTime now = DateTime.Now;
        date.startTime = DateTimeExtensions.DateTimeToUnixTimeStamp(now);
    }

    public static float Cycles(this DateDTO date, float time) {
        DateTime now = DateTime.Now;
        float diff = DateTimeExtensions.DateTimeToUnixTimeStamp(now) - date.startTime;
        //to second
        diff *= 0.001f;

        // Gives the elapsed fraction of a period. For example, 15 s into a 60 s period returns
        // 0.25, and a value of 1 or more means the period has run out.
        return diff / time;
    }

    public static float TimeFromStart(this DateDTO date) {
        DateTime now = DateTime.Now;

        return (DateTimeExtensions.DateTimeToUnixTimeStamp(now) - date.startTime) * 0.001f;

    }
}
