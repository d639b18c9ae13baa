/*
 * Static helpers that turn game numbers into fixed-width display text, convert between radians and
 * degrees, switch whole object trees on or off, and measure the turning angle between two
 * directions. They also build a timestamp string and unpack a decimal-coded color. The methods
 * share no state and may be called in any order. Only ParseTimeToString and GetSystemData read
 * anything beyond their arguments: Unity's random generator and the system clock.
 */
using UnityEngine;
using System.Globalization;

internal class Global
{ 
    //  float 자리수 정규화
    public static string ParseSpeedToString(float fSpeed)
    {
        //  ball 속도
        if (fSpeed < Define.FLOAT_ZERO)
        {
            return "000.00";
        }

        // Invariant culture keeps '.' as the separator whatever the device locale, and the split
        // below depends on that. A whole number such as 5 prints as "5" with no dot, so the
        // missing fraction is supplied as "00".
        string szNum = fSpeed.ToString(CultureInfo.InvariantCulture);
        string[] szParts = szNum.Split('.');
        if (szParts.Length == 1)
        {
            szParts = new string[] { szNum, "00" };
        }

        string szWhole = szParts[0];
        string szFraction = szParts[1];

        // The fraction is cut, not rounded, to two digits, or padded with zeros to two digits. For
        // example, 3.14159 gives "3.14" and 2.5 gives "2.50".
        if (szFraction.Length > 2)
        {
            szFraction = szFraction.Remove(2);
        }
        else if (szFraction.Length < 2)
        {
            for (; ; )
            {
                if (szFraction.Length == 2)
                {
                    break;
                }
                else
                {
                    szFraction += "0";
                    continue;
                }
            }
        }

        return szWhole + "." + szFraction;
    }

    public static string ParseTimeToString(float fTime, bool isExact)
    {
        //  put time
        int nMilliseconds = System.Convert.ToInt32(fTime*1000.0f); 
        if (nMilliseconds == 0)
            return "00:00.000";

        string strSeconds = (nMilliseconds / 1000).ToString();
        string strMilliseconds = (nMilliseconds % 1000).ToString("000");

        //  decide minute
        int Minute;
        int nSeconds = System.Convert.ToInt32(strSeconds);
        // Minutes below 10 get a leading zero. From 100 minutes up, the minute field grows past
        // two digits.
        if (nSeconds >= 60)
        {
            Minute = nSeconds / 60;
            nSeconds = nSeconds % 60;
            if (Minute < 10)
            {
                strSeconds = ("0" + (Minute).ToString() + ":");
            }
            else
            {
                strSeconds = ((Minute).ToString()) + ":";
            }
        }
        else
        {
            strSeconds = "00:";
        }
        
        //  seconds
        if (nSeconds > 9)
        {
            strSeconds = strSeconds + nSeconds.ToString() + ".";
        }
        else
        {
            strSeconds = strSeconds + "0" + nSeconds.ToString() + ".";
        }
           
        //  milliseconds
        if (!isExact)
        {
            if (strMilliseconds.Length > 2)
            {
                strMilliseconds = strMilliseconds.Remove(2);
            }

            // With isExact false, two real millisecond digits are kept and a random digit from 0 to
            // 8 is added as the third, so the text stays three places wide.
            strMilliseconds = strMilliseconds + (Random.Range(0, 9)).ToString();     
        }
        else
        {
            // With isExact set, the three digits padded above are kept, so 5 ms shows as "005".
            if (strMilliseconds.Length > 3)
            {
                strMilliseconds = strMilliseconds.Remove(3);
            }
        }

        return strSeconds + strMilliseconds;
    }  

    public static string ParseAngleToString(float fAngel)
    {
        if (fAngel < Define.FLOAT_ZERO)
        {
            return "00.00";
        }

        // This uses the same parse, truncation and padding as ParseSpeedToString, plus a leading
        // zero on a one-digit whole part, so 7.5 gives "07.50".
        string szNum = fAngel.ToString(CultureInfo.InvariantCulture);
        string[] szParts = szNum.Split('.');
        if (szParts.Length == 1)
        {
            szParts = new string[] { szNum, "00" };
        }

        string szWhole = szParts[0];
        string szFraction = szParts[1];

        if (szFraction.Length > 2)
        {
            szFraction = szFraction.Remove(2);
        }
        else if (szFraction.Length < 2)
        {
            for (; ; )
            {
                if (szFraction.Length == 2)
                {
                    break;
                }
                else
                {
                    szFraction += "0";
                    continue;
                }
            }
        }

        if (szWhole.Length < 2)
        {
            szWhole = "0" + szWhole;
        }

        return szWhole + "."+ szFraction;
    }

    //  radian To degree
    public static float RadianToDegree(float fRadian)
    {
        // The factor is 180/π, and DegreeToRadian below uses its inverse, π/180.
        return (fRadian * 57.29577951308f);
    }
    //  degree to radian
    public static float DegreeToRadian(float fDegree)
    {
        return (fDegree * 0.0174532925198889f);
    }

  

    //  permit component
    public static void SetActiveRecursively(GameObject objGame, bool isActive)
    {
        // The parent is switched first, then each child in turn, depth first, so every descendant
        // ends with the same activeSelf value.
        objGame.SetActive(isActive);

        foreach (Transform childtransform in objGame.transform)
        {
            SetActiveRecursively(childtransform.gameObject, isActive);
        }
    }

    //  check component is active
    public static bool IsActive(GameObject objGame)
    {
        return (objGame.activeSelf || objGame.activeInHierarchy);
    }
   
    //  KickPower(one's touch job)
    public static float KickPower(float fInput)    
    {
        // The input is scaled by 1000 with no clamping.
        return (fInput * 1000.0f);
    }

    //  각에 대한 method
    //return angle        : angle value to going direction
    //input axis snd angle: vector3 axis and angle calc with Quaternion::angle_axis
    static public void CalcAngleDirToDir(Vector3 v3Src, Vector3 v3SrcDir, Vector3 v3Tar, ref float fAngle)
    {
        Vector3 vTar = v3Tar - v3Src;
        vTar = vTar.normalized;

        // FromToRotation gives the shortest rotation from the source direction to the direction
        // toward the target, so only the direction of the target offset matters. ToAngleAxis
        // reports that rotation as an angle from 0 to 180 degrees plus an axis.
        Quaternion quatTmp = Quaternion.FromToRotation(v3SrcDir, vTar);

        Vector3 v3Axis;
        quatTmp.ToAngleAxis(out fAngle, out v3Axis);
        // An axis pointing toward negative z means the turn goes the other way about z, so the
        // result is reported as 360 minus the angle. For example, 90 degrees about -z becomes 270,
        // giving a 0 to 360 value measured one way around z.
        if (v3Axis.z < 0)
        {
            fAngle = 360.0f - fAngle;
        }
    }

    static public void CalcAngleDirToDir(Vector3 v3Src, Vector3 v3SrcDir, Vector3 v3Tar, ref float fAngle, ref Vector3 v3Axis)
    {
        Vector3 vTar = v3Tar - v3Src;
        vTar = vTar.normalized;

        Quaternion quatTmp = Quaternion.FromToRotation(v3SrcDir, vTar);

        // Unlike the overload above, this returns the raw 0 to 180 angle and its axis, leaving the
        // caller to read the turn direction from the axis.
        quatTmp.ToAngleAxis(out fAngle, out v3Axis);
    }

    //  GetSystemData
    public static string GetSystemData()
    {
        string month = System.DateTime.Now.Month.ToString();
        string day = System.DateTime.Now.Day.ToString();
        string hour = System.DateTime.Now.Hour.ToString();
        string minute = System.DateTime.Now.Minute.ToString();
        string second = System.DateTime.Now.Second.ToString();

        // Each part is padded to two digits and joined as MMddHHmmss on a 24-hour clock, so 5
        // March at 09:07:03 gives "0305090703".
        string strRecordTime =
                             ((month.Length > 1) ? (month) : ("0" + month))
                             + ((day.Length > 1) ? day : ("0" + day))
                             + ((hour.Length > 1) ? hour : ("0" + hour))
                             + ((minute.Length > 1) ? minute : ("0" + minute))
                             + ((second.Length > 1) ? second : ("0" + second));

        return strRecordTime;
    }

    //  int To Color
    //  return result : Color
    //  input    data : int
    public static Color IntToColor(int nColor)
    {             
        // The int holds each channel as three decimal digits, RRRGGGBBB. For example, 255128064
        // gives red 255, green 128 and blue 64, each divided by 255, and alpha is always 1.
        float fRed = (nColor / 1000000) / 255.0f;
        float fGreen = ((nColor % 1000000) / 1000) / 255.0f;
        float fBlue = (nColor % 1000) / 255.0f;

        return new Color(fRed, fGreen, fBlue, 1.0f);
    }     
}
