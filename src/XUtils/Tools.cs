/*
 * Static helpers shared across the game: tolerance and sign comparisons for floats, prefab
 * instantiation under a parent with local placement, child destruction, a dominant-axis test, and
 * formatting of millisecond counts as clock strings. The two time formatters split the count into
 * fields and zero-pad each field to at least two digits.
 */
using UnityEngine;

namespace XUtils
{
    public static class Tools
    {
        public enum VectorDir
        {
            X=0,
            Y=1,
            Z=2
        }

        public static bool FloatEqual(float l, float r, float inacc = 0.0001f)
        {
            // Strict comparison: a difference exactly equal to inacc counts as unequal.
            return Mathf.Abs(l - r) < inacc;
        }

        public static bool FloatFlagEqual(float l, float r)
        {
            // True only when both values share a strict sign; zero matches nothing, not even
            // another zero.
            return (l > 0 && r > 0) || (l < 0 && r < 0);
        }

        public static GameObject Instantiate(Object prefab, Transform parent, Vector3 localPos)
        {
            return Instantiate(prefab, parent, localPos, Quaternion.identity, Vector3.one);
        }

        public static GameObject Instantiate(Object prefab, Transform parent, Vector3 localPos, Quaternion localRotation, Vector3 localScale)
        {
            // The prefab must be a GameObject; otherwise the cast yields null and the next line
            // throws.
            GameObject go = Object.Instantiate(prefab) as GameObject;
            // Assigning parent keeps the world position, but the local values set just after
            // overwrite it.
            go.transform.parent = parent;
            go.transform.localPosition = localPos;
            go.transform.localRotation = localRotation;
            go.transform.localScale = localScale;
            return go;
        }

        public static GameObject instantiateUI(Object prefab, Transform parent)
        {
            GameObject go = Object.Instantiate(prefab) as GameObject;
            // Passing false keeps the prefab's local layout values instead of preserving its world
            // placement.
            go.transform.SetParent(parent, false);
            return go;
        }

        public static GameObject instantiateUI(Object prefab, Transform parent, Vector3 localPos)
        {
            GameObject go = Object.Instantiate(prefab) as GameObject;
            go.transform.SetParent(parent, false);
            go.transform.localPosition = localPos;
            return go;
        }

        public static RectTransform InstantiateRectTransform(RectTransform rTrans, Transform parent, Vector2 anchorPos, Vector3 localScale)
        {
            RectTransform result = Object.Instantiate(rTrans) as RectTransform;
            result.SetParent(parent, false);
            result.localScale = localScale;
            result.anchoredPosition = anchorPos;
            return result;
        }

        public static void DestroyChildren(Transform root)
        {
            // Object.Destroy takes effect after the current update, so each child is still in
            // place while the loop visits it.
            for (int i = root.childCount - 1; i >= 0; i--)
            {
                Object.Destroy(root.GetChild(i).gameObject);
            }
        }

        public static void Swap(ref int p1, ref int p2)
        {
            int t = p1;
            p1 = p2;
            p2 = t;
        }

        public static VectorDir GetVectorDir(Vector3 vector)
        {
            VectorDir result = VectorDir.X;
            // Compares signed components, not magnitudes, and any tie falls through to Z; (3,3,1)
            // gives Z.
            if (vector.x > vector.y && vector.x > vector.z)
            {
                result = VectorDir.X;
            }
            else if (vector.y > vector.x && vector.y > vector.z)
            {
                result = VectorDir.Y;
            }
            else
            {
                result = VectorDir.Z;
            }
            return result;
        }

        // 将毫秒换算成分：秒：毫秒
        public static string convertToMinuteTime(int milliTime)
        {
            string resultStr = string.Empty;
            // The third field is hundredths, not milliseconds. 75432 gives 75 s, 1 min, 15 s left
            // and 43, so "01:15:43"; minutes are not capped at 59.
            int second = milliTime / 1000;
            int minute = second / 60;
            int secondLeft = second % 60;
            int millisecondLeft = (milliTime % 1000) / 10;
            if (minute > 9)
            {
                resultStr += minute;
            }
            else
            {
                resultStr += "0" + minute;
            }
            resultStr += ":";
            if (secondLeft > 9)
            {
                resultStr += secondLeft;
            }
            else
            {
                resultStr += "0" + secondLeft;
            }
            resultStr += ":";
            if (millisecondLeft > 9)
            {
                resultStr += millisecondLeft;
            }
            else
            {
                resultStr += "0" + millisecondLeft;
            }
            return resultStr;
        }

        public static string convertToHourTime(int milliTime)
        {
            string resultStr = string.Empty;
            // Leftover milliseconds are dropped. 3725000 gives 3725 s, then 62 min and 5 s, then 1
            // h 2 min, so "01:02:05".
            int second = milliTime / 1000;
            int hour = 0;
            int minute = 0;
            int secondLeft = second;
            if (secondLeft >= 60)
            {
                minute = secondLeft / 60;
                secondLeft = secondLeft % 60;
            }
            if (minute >= 60)
            {
                hour = minute / 60;
                minute = minute % 60;
            }
            if (hour > 9)
            {
                resultStr += hour;
            }
            else
            {
                resultStr += "0" + hour;
            }
            resultStr += ":";
            if (minute > 9)
            {
                resultStr += minute;
            }
            else
            {
                resultStr += "0" + minute;
            }
            resultStr += ":";
            if (secondLeft > 9)
            {
                resultStr += secondLeft;
            }
            else
            {
                resultStr += "0" + secondLeft;
            }
            return resultStr;
        }
    }
}
