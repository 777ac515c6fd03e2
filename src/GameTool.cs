/*
 * Static helpers and extension methods used across the game: number and vector text conversion,
 * localized text lookup, large-number formatting with unit suffixes, a clock that switches from
 * the device time to a time fetched over HTTP, button wiring with a click sound, world-to-UI
 * projection, hex colors, a NavMeshAgent arrival callback and camera frustum corners.
 * GetServerTime must finish before GetTime reports the fetched clock; until then, or after a
 * failed request, GetTime reads DateTime.Now. The coroutines run through TaskManager.CreateTask.
 */
using System.Collections;
using System.Collections.Generic;
using LocalModels.Bean;
using System;
using System.Globalization;
using UnityEngine.UI;
using UnityEngine.AI;
using UnityEngine;
public static class GameTool
{
    /// <summary>
    /// Returns 0 when str does not parse, because TryParse sets its out value to 0 on failure;
    /// parsing follows the current culture.
    /// </summary>
    public static double ToDouble(this string str)
    {
        double curTemp = 0;
        double.TryParse(str, out curTemp);
        return curTemp;
    }

    /// <summary>
    /// Fetched on the first ToLanguage call and reused afterwards.
    /// </summary>
    private static LanguageDataModule languageDataModule = null;
    public static string ToLanguage(this int languageID)
    {
        if (languageDataModule == null)
        {
            languageDataModule = DataModuleManger.GetDataModule<LanguageDataModule>();
        }

        // A missing row or missing row data yields a fixed warning string rather than null, and
        // languages other than English and Chinese yield an empty string.
        var languageItem = languageDataModule.GetItemDataById(languageID);
        if (languageItem == null)
        {
            return "please check the config!!!";
        }
        var db = languageItem.DataTemp;
        if (db == null) return "please check the config!!!";
        switch (LanguageManager.NowLanguage)
        {
            case LanguageType.English:
                return db.english;
            case LanguageType.Chinese:
                return db.chinese;
            default:
                return "";
        }
    }

    public static T FindObj<T>(this Transform transform, string n)
    {
        // n is a path relative to transform in the form Transform.Find accepts, such as
        // "Panel/Button".
        return transform.Find(n).GetComponent<T>();
    }

    #region 金币换算
    /// <summary>
    /// Suffix for each power of 1000, keyed by how many times UnitConversion divided; keys run from
    /// 1 to 60.
    /// </summary>
    static Dictionary<int, string> dicUnitAbbreviate = new Dictionary<int, string>()
    {
        {1, "K"},
        {2, "M"},
        {3, "B"},
        {4, "T"},
        {5, "aa"},
        {6, "ab"},
        {7, "ac"},
        {8, "ad"},
        {9, "ae"},
        {10, "af"},
        {11, "ag"},
        {12, "ah"},
        {13, "ai"},
        {14, "aj"},
        {15, "ak"},
        {16, "al"},
        {17, "am"},
        {18, "an"},
        {19, "ao"},
        {20, "ap"},
        {21, "aq"},
        {22, "ar"},
        {23, "as"},
        {24, "at"},
        {25, "au"},
        {26, "av"},
        {27, "aw"},
        {28, "ax"},
        {29, "ay"},
        {30, "az"},
        {31, "ba"},
        {32, "bb"},
        {33, "bc"},
        {34, "bd"},
        {35, "be"},
        {36, "bf"},
        {37, "bg"},
        {38, "bh"},
        {39, "bi"},
        {40, "bj"},
        {41, "bk"},
        {42, "bl"},
        {43, "bm"},
        {44, "bn"},
        {45, "bo"},
        {46, "bp"},
        {47, "bq"},
        {48, "br"},
        {49, "bs"},
        {50, "bt"},
        {51, "bu"},
        {52, "bv"},
        {53, "bw"},
        {54, "bx"},
        {55, "by"},
        {56, "bz"},
        {57, "ca"},
        {58, "cb"},
        {59, "cc"},
        {60, "cd"},
    };

    /// <summary>
    /// Picks decimals from the integer part's digit count so values show about three significant
    /// digits: 1234567 divides twice to 1.234567, integer part 1, giving "1.23M"; 45678 becomes
    /// 45.678 and "45.7K"; 123456 gives "123K". Values under 1000 are printed rounded to a whole
    /// number with no suffix.
    /// </summary>
    public static string GoldToString(this double gold)
    {
        string goldStr = "";
        int count = 0;
        double result = UnitConversion(gold, ref count);
        if (count > 0)
        {
            var curValue = Math.Floor(result);
            if (curValue.ToString().Length >= 3)
            {
                goldStr = string.Format("{0}{1}", curValue.ToString(), dicUnitAbbreviate[count]);
            }
            else if (curValue.ToString().Length == 1)
            {
                goldStr = string.Format("{0}{1}", result.ToString("0.00"), dicUnitAbbreviate[count]);
            }
            else if (curValue.ToString().Length == 2)
            {
                goldStr = string.Format("{0}{1}", result.ToString("0.0"), dicUnitAbbreviate[count]);
            }
        }
        else
        {
            goldStr = result.ToString("0");
        }
        return goldStr;
    }

    /// <summary>
    /// Divides by 1000 recursively while the value is at least 1000, adding one to count per step,
    /// so 5000000000 returns 5 with count 3 (suffix "B"); values under 1000, negatives included,
    /// return unchanged with count untouched.
    /// </summary>
    static double UnitConversion(double value, ref int count)
    {
        if (value >= 1000)
        {
            count++;
            value = value / 1000;
            value = UnitConversion(value, ref count);
        }
        return value;
    }
    #endregion
    #region 获取时间
    /// <summary>
    /// Set together by YieldGetServerTime: the fetched time and the GameApp.GameTime at that
    /// moment, so GetTime can advance ServerTime by the game time elapsed since.
    /// </summary>
    static DateTime ServerTime = new DateTime();
    static double DownloadGameTime;
    static bool IsServerTimeDownload = false;

    public static long GetTime()
    {
        long systemTime = 0;
        if (IsServerTimeDownload)
        {
            // Example: fetched at GameTime 100 and read at GameTime 160, the result is ServerTime
            // plus 60 seconds.
            DateTime curDate = ServerTime.AddSeconds(GameApp.GameTime - DownloadGameTime);
            // Subtracts a fixed tick count and divides by ticks per second, so the result is whole
            // seconds with the fraction dropped by integer division.
            systemTime = (curDate.Ticks - 621355968000000000) / TimeSpan.TicksPerSecond;
        }
        else
        {
            systemTime = (DateTime.Now.Ticks - 621355968000000000) / TimeSpan.TicksPerSecond;
        }
        return systemTime;
    }

    public static void GetServerTime()
    {
        TaskManager.CreateTask(YieldGetServerTime(), true);
    }

    static IEnumerator YieldGetServerTime()
    {
        string url = "https://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1";

        using (WWW www = new WWW(url))
        {
            yield return www;
            if (www.error != null)
            {
                IsServerTimeDownload = false;
                GameApp.SetVersionTime(DateTime.Now);
                yield break;
            }

            // The body after its first two characters is read as a millisecond count since
            // 1970 UTC.
            string timestr = www.text.Substring(2);

            DateTime OldTime = new DateTime(1970, 1, 1).AddMilliseconds(Convert.ToDouble(timestr));
            var UtcTime = DateTime.UtcNow;
            var localTime = DateTime.Now;
            // Subtracting UTC minus local adds the device's local offset to the server's UTC time,
            // so ServerTime is on the DateTime.Now scale that GetTime falls back to.
            TimeSpan LocalDiffUtcTime = UtcTime - localTime;
            ServerTime = OldTime - LocalDiffUtcTime;
            // Captured together with ServerTime so GetTime measures elapsed time from this moment.
            DownloadGameTime = GameApp.GameTime;
            // Set only once the body has been read, so a body that is no number leaves GetTime on
            // the device clock.
            IsServerTimeDownload = true;
            GameApp.SetVersionTime(ServerTime);
        }
    }

    #endregion

    #region 按键音效
    public static Button SetBtnFunc(this Button btn, Action events)
    {
        // Clearing first means repeated calls replace the handler instead of stacking; it also
        // drops listeners added in the Inspector or elsewhere.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(delegate ()
        {
            // The click sound plays before events on each click; the button is returned so calls
            // can be chained.
            SingleBase<SoundManager>.getInstance.PlaySound(SoundName.ButtonClick);
            events();
        });
        return btn;
    }
    #endregion
    /// <summary>
    /// 把世界坐标转换成ui坐标
    /// </summary>
    public static Vector2 WorldToUI(this Vector3 worldPos, RectTransform uiParent)
    {
        // Projects through Camera.main to screen pixels, then maps them into uiParent's local
        // space using the UI camera from UIManager.
        Vector3 point = Camera.main.WorldToScreenPoint(worldPos);
        Vector2 retPoint = new Vector2();
        RectTransformUtility.ScreenPointToLocalPointInRectangle(uiParent, point, SingleBase<UIManager>.getInstance.UiCamera, out retPoint);
        return retPoint;
    }

    public static Color HexToColor(string hex)
    {
        // hex needs eight digits in RRGGBBAA order with no leading '#'; each pair is divided by
        // 255, e.g. "FF000080" gives (1, 0, 0, about 0.502).
        byte br = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte bg = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte bb = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        byte cc = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
        float r = br / 255f;
        float g = bg / 255f;
        float b = bb / 255f;
        float a = cc / 255f;
        return new Color(r, g, b, a);
    }

    public static void SetCallBack(this NavMeshAgent nav, Transform trans, Action callBack)
    {
        TaskManager.CreateTask(YieldCheckNavCallBack(nav, trans, callBack), true);
    }

    static IEnumerator YieldCheckNavCallBack(this NavMeshAgent nav, Transform trans, Action callBack)
    {
        // Compares destination and trans on the XZ plane only, so height never blocks arrival;
        // when already within 0.05 units the callback fires before the first yield.
        float distance = Vector3.Distance(new Vector3(nav.destination.x, 0, nav.destination.z), new Vector3(trans.position.x, 0, trans.position.z));
        while (distance > 0.05f)
        {
            // nav.destination is reread each frame, so a destination changed meanwhile is the one
            // waited for.
            distance = Vector3.Distance(new Vector3(nav.destination.x, 0, nav.destination.z), new Vector3(trans.position.x, 0, trans.position.z));
            yield return null;
        }
        if (callBack != null)
        {
            callBack();
        }
    }

    public static void InitTrans(this Transform t)
    {
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }

    /// <summary>
    /// 获取镜头视野大小
    /// </summary>
    /// <returns>The camera fov position by distance.</returns>
    /// <param name="cam">Cam.</param>
    /// <param name="distance">Distance.</param>
    public static Vector3[] GetCameraFovPositionByDistance(this Camera cam, float distance, Transform cameraTrans) 
     {
         // Corners come back as top-left, top-right, bottom-left, bottom-right in world space,
         // measured from cameraTrans rather than cam's own transform.
         Vector3[] result = new Vector3[4];
         // Half of the vertical field of view: with fieldOfView 60 and distance 10, halfHeight =
         // 10 × tan 30° ≈ 5.77, and at aspect 16:9 halfWidth ≈ 10.26.
         float verticalFov = cam.fieldOfView * 0.5f * Mathf.Deg2Rad;
         float ratio = cam.aspect;
         float halfHeight = distance * Mathf.Tan(verticalFov);
         float halfWidth = halfHeight * ratio;
         //计算左上角， 向量是右， 上， 前的顺序， 同时需要加上相机的坐标
         Transform trans = cameraTrans;
         result[0] = trans.position - trans.right * halfWidth;
         result[0] += trans.up * halfHeight;
         result[0] += trans.forward * distance;
         //右上角
         result[1] = trans.position + trans.right * halfWidth;
         result[1] += trans.up * halfHeight;
         result[1] += trans.forward * distance;
         //左下角
         result[2] = trans.position - trans.right * halfWidth;
         result[2] -= trans.up * halfHeight;
         result[2] += trans.forward * distance;
         //右下角
         result[3] = trans.position + trans.right * halfWidth;
         result[3] -= trans.up * halfHeight;
         result[3] += trans.forward * distance;
         return result;
     }

    public static string Vector3ToString(this Vector3 from)
    {
        // Rounds each axis to two decimals and joins them with commas, e.g. (1.234, 5, 0.5) gives
        // "1.23,5,0.5"; number text follows the current culture.
        string x = ((float)System.Math.Round(from.x, 2)).ToString();
        string y = ((float)System.Math.Round(from.y, 2)).ToString();
        string z = ((float)System.Math.Round(from.z, 2)).ToString();
        return string.Format("{0},{1},{2}", x, y, z);
    }

    public static Vector3 StringToVector3(this string from)
    {
        // Expects at least three comma-separated parts; extra parts are ignored, and float.Parse
        // follows the current culture like Vector3ToString.
        var tempList = from.Split(new char[] { ',' });
        return new Vector3(float.Parse(tempList[0]), float.Parse(tempList[1]), float.Parse(tempList[2]));
    }


    public static string PointNameFirst(this string pointName, bool isLevel)
    {
        if(isLevel)
        {
            // e.g. "Shop" gives "Shop_First_Level" when isLevel is true and "Shop_First"
            // otherwise.
            return pointName + "_First_Level";
        }
        return pointName + "_First";
    }
}
