/*
 * Static helpers shared by the screens: DOTween wrappers that slide RectTransforms, scale windows
 * in and out, fade Image and Text colors and fly transforms along sampled curves, plus an hh:mm:ss
 * formatter. Most wrappers kill any tween already running on the target before they start, so a
 * show issued in the middle of a hide takes over from it, and each passes an optional callback
 * through the tween's onComplete. SerializationData turns a Player object into UTF-8 JSON bytes on
 * disk and reads it back. SaveData and LoadData are its only entry points, and LoadData returns
 * null instead of throwing when the file is missing, empty or not valid JSON.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;

public class SAUtil
{
    public static bool IsIphoneXAbove()
    {
        return true;
    }
    #region 移动Y
    /// <summary>
    /// Snaps to startPosY with a zero-duration tween, then eases to _endYPos with OutBack, which
    /// overshoots slightly before it settles. Unlike the other movers, it does not kill earlier
    /// tweens on the target first.
    /// </summary>
    public static void MoveY(RectTransform moveAbleDialogue, float startPosY, float _endYPos, float moveTime, UnityAction moveComplete = null)
    {
        moveAbleDialogue.DOAnchorPosY(startPosY, 0);
        moveAbleDialogue.DOAnchorPosY(_endYPos, moveTime).SetEase(Ease.OutBack).onComplete = delegate ()
        {
            if (moveComplete != null)
                moveComplete();
        };
    }
    
    /// <summary>
    /// The window eases from wherever it is now to endPosY with InBack, pulling back a little before
    /// it leaves.
    /// </summary>
    public static void HideWindowMoveY(RectTransform moveAbleDialogue, float endPosY, float moveTime, UnityAction moveComplete = null)
    {
        moveAbleDialogue.DOKill();
        moveAbleDialogue.DOAnchorPosY(endPosY, moveTime).SetEase(Ease.InBack).onComplete = delegate ()
        {
            if (moveComplete != null)
                moveComplete();
        };
    }
    #endregion

    #region 移动X
    /// <summary>
    /// Same snap-then-ease pattern as MoveY, but on X. Earlier tweens are killed first, so a
    /// repeated call restarts cleanly.
    /// </summary>
    public static void MoveX(RectTransform moveAbleDialogue, float startPos, float endPosX, float moveTime, UnityAction Complete = null)
    {
        moveAbleDialogue.DOKill();
        moveAbleDialogue.DOAnchorPosX(startPos, 0);
        moveAbleDialogue.DOAnchorPosX(endPosX, moveTime).SetEase(Ease.OutBack).onComplete = delegate ()
        {
            if (Complete != null)
                Complete();
        };
    }
    #endregion

    #region 移动XY
    /// <summary>
    /// Moves on both axes at once. startPos and endPos are anchored positions, not world positions.
    /// </summary>
    public static void MovePos(RectTransform moveAbleDialogue, Vector2 startPos, Vector2 endPos, float moveTime, UnityAction Complete = null)
    {
        moveAbleDialogue.DOKill();
        moveAbleDialogue.DOAnchorPos(startPos, 0);
        moveAbleDialogue.DOAnchorPos(endPos, moveTime).SetEase(Ease.OutBack).onComplete = delegate ()
        {
            if (Complete != null)
                Complete();
        };
    }
    #endregion

    #region  缩放
    public static void WindowScaleShow(Transform moveAbleDialogue, float scaleTimer, UnityAction complete = null)
    {
        //设置窗体的缩放比
        moveAbleDialogue.DOKill();
        // Forcing the scale to zero makes the window always grow from nothing, even if an earlier
        // hide was cut off halfway.
        moveAbleDialogue.localScale = Vector3.zero;
        moveAbleDialogue.DOScale(Vector3.one, scaleTimer).SetEase(Ease.OutQuart).onComplete = delegate
        {
            if (complete != null)
            {
                complete();
            }
        };
    }
    /// <summary>
    /// Shrinks to zero with InBack. The object stays active at zero scale after the tween, so any
    /// further hiding has to happen in scaleComplete.
    /// </summary>
    public static void HideWindowScale(Transform moveAbleDialogue, float scaleTimer, UnityAction scaleComplete = null)
    {
        moveAbleDialogue.DOKill();
        moveAbleDialogue.DOScale(Vector3.zero, scaleTimer).SetEase(Ease.InBack).onComplete = delegate
        {
            if (scaleComplete != null)
                scaleComplete();
        };
    }
    #endregion

    #region 颜色
    /// <summary>
    /// Fades from fully transparent up to the given color over scalTimer seconds. The reset to
    /// Color.clear means the fade always starts invisible, whatever the current color is.
    /// </summary>
    public static void ColorFill(Image transSprite, float scalTimer, Color color)
    {
        transSprite.DOKill();
        transSprite.color = Color.clear;
        transSprite.DOColor(color, scalTimer);
    }
    /// <summary>
    /// Fades an Image from its current color to transparent. TextColorCLear below does the same for
    /// a Text.
    /// </summary>
    public static void ColorCLear(Image transSprite, float scalTimer)
    {
        transSprite.DOKill();
        transSprite.DOColor(Color.clear, scalTimer);
    }
    public static void TextColorCLear(Text text, float scalTimer)
    {
        text.DOKill();
        text.DOColor(Color.clear, scalTimer);
    }
    #endregion

    #region 时间
    /// <summary>
    /// 转化时分秒
    /// </summary>
    /// <param name="totalSeconds"></param>
    /// <returns></returns>
    public static string FormatTime(float totalSeconds)
    {
        // Each part is truncated, not rounded. For 3725.9 seconds, hours is 1, minutes is (125.9 /
        // 60) = 2 and seconds is 5.9 truncated to 5, so the result is "01:02:05".
        int hours = (int)(totalSeconds / 3600);
        string strH = "";
        // Padding only brings a part up to two digits. 360000 seconds therefore prints three hour
        // digits: "100:00:00".
        if (hours < 10)
            strH = "0" + hours;
        else
            strH = "" + hours;
        int minutes = (int)((totalSeconds - hours * 3600) / 60);
        string strM = "";
        if (minutes < 10)
            strM = "0" + minutes;
        else
            strM = "" + minutes;
        int seconds = (int)(totalSeconds - hours * 3600 - minutes * 60);
        string strS = "";
        if (seconds < 10)
            strS = "0" + seconds;
        else
            strS = "" + seconds;

        return string.Format("{0}:{1}:{2}", strH, strM, strS);
    }
    #endregion

    #region 贝塞尔曲线移动
    /// <summary>
    /// DoTween版贝塞尔曲线
    /// </summary>
    /// <param name="p0">开始点坐标</param>
    /// <param name="p1">控制点坐标</param>
    /// <param name="p2">结束点坐标</param>
    /// <param name="duration">运动时间</param>
    /// <param name="pointCount">曲线上取点的个数</param>
    public static void doBezierMove(Transform trans, Vector3 p0, Vector3 p1, Vector3 p2,
         float duration, int pointCount, Ease ease = Ease.OutCubic, UnityAction Complete = null, float scaleAmount = 0.7f)
    {
        // Kills running tweens and places trans at p0 before the path is built, because the
        // sampled path leaves p0 out and begins at the first point after it.
        trans.DOKill();
        trans.position = p0;
        Vector3[] path = Bezier2Path(p0, p1, p2, pointCount);
        Vector3 rotation = new Vector3(0, 0, -144);
        // Append starts the path tween and each Join starts alongside it, so the move, scale and z
        // spin all run over the same duration. The sequence's onComplete fires once they have all
        // ended.
        DOTween.Sequence()
                .Append(trans.DOPath(path, duration, PathType.Linear, PathMode.Full3D).SetEase(ease))
                .Join(trans.DOScale(scaleAmount, duration))
                .Join(trans.DOLocalRotate(rotation, duration, RotateMode.FastBeyond360)).onComplete = delegate ()
                {
                    if (Complete != null)
                        Complete();
                };
    }

    /// <summary>
    /// DoTween版贝塞尔曲线
    /// </summary>
    /// <param name="p0">开始点坐标</param>
    /// <param name="p1">控制点坐标</param>
    /// <param name="p2">结束点坐标</param>
    /// <param name="duration">运动时间</param>
    /// <param name="pointCount">曲线上取点的个数</param>
    public static void doBezierMoveFlyStar(Transform trans, Vector3 p0, Vector3 p1, Vector3 p2,
         float duration, int pointCount, Ease ease = Ease.OutCubic, UnityAction Complete = null)
    {
        // Same as doBezierMove, except the scale is fixed at 0.7 and the spin uses DORotate, a
        // world-space rotation, where doBezierMove rotates locally. The two differ when the parent
        // is rotated.
        trans.DOKill();
        trans.position = p0;
        Vector3[] path = Bezier2Path(p0, p1, p2, pointCount);
        Vector3 rotation = new Vector3(0, 0, -144);
        DOTween.Sequence()
                .Append(trans.DOPath(path, duration, PathType.Linear, PathMode.Full3D).SetEase(ease))
                .Join(trans.DOScale(0.7f, duration))
                .Join(trans.DORotate(rotation, duration, RotateMode.FastBeyond360)).onComplete = delegate ()
                {
                    if (Complete != null)
                        Complete();
                };
    }
    /// <summary>
    /// 计算出贝塞尔曲线的路线点数组
    /// </summary>
    /// <param name="startPos">开始点坐标</param>
    /// <param name="controlPos">控制点坐标</param>
    /// <param name="endPos">结束点坐标</param>
    /// <param name="pointCount">曲线上取点的个数</param>
    /// <returns></returns>
    private static Vector3[] Bezier2Path(Vector3 startPos, Vector3 controlPos, Vector3 endPos, int pointCount)
    {
        // Samples t = i / pointCount for i from 1 to pointCount, so the array leaves out the start
        // point and ends at t = 1. With pointCount 4, the samples sit at t = 0.25, 0.5, 0.75 and
        // 1, each taken from BezierMath.Bezier_2.
        Vector3[] path = new Vector3[pointCount];
        for (int i = 1; i <= pointCount; i++)
        {
            float t = i / (float)pointCount;
            path[i - 1] = BezierMath.Bezier_2(startPos, controlPos, endPos, t);
        }
        return path;
    }

    /// <summary>
    /// Path and scale only, with no spin. The default scale of 1 keeps the size unchanged unless
    /// another target is passed.
    /// </summary>
    public static void doBezierMove2(Transform trans, Vector3 p0, Vector3 p1, Vector3 p2,
        float duration, int pointCount, Ease ease = Ease.OutCubic, UnityAction Complete = null, float scale = 1f)
    {
        trans.DOKill();
        trans.position = p0;
        Vector3[] path = Bezier2Path(p0, p1, p2, pointCount);
        DOTween.Sequence()
                .Append(trans.DOPath(path, duration, PathType.Linear, PathMode.Full3D).SetEase(ease))
                .Join(trans.DOScale(scale, duration)).onComplete = delegate ()
                {
                    if (Complete != null)
                        Complete();
                };
    }
    #endregion
    #region 旋转动画
    /// <summary>
    /// Rotates on local z to rotateTarget degrees. It does not kill earlier tweens and offers no
    /// callback.
    /// </summary>
    public static void DoRotate(Transform trans, float rotateTarget, float duration)
    {
        Vector3 rotation = new Vector3(0, 0, rotateTarget);
        trans.DOLocalRotate(rotation, duration, RotateMode.FastBeyond360);
    }
    #endregion
    #region 缩放动画
    /// <summary>
    /// Does not kill existing tweens, so a second call on the same transform runs alongside the
    /// first.
    /// </summary>
    public static void DoScale(Transform trans, Vector3 target, float duration, UnityAction complete = null)
    {
        trans.DOScale(target, duration).onComplete = delegate
        {
            if (complete != null)
                complete();
        };
    }
    #endregion
}

public class SerializationData : MonoBehaviour
{
    /// <summary>
    /// Replace makes the loader build fresh collections instead of filling the ones the Player
    /// constructor has already made. With the default setting, a saved characterList of
    /// ["MuscleMan"] would be appended to the constructor's own ["MuscleMan"], giving two entries.
    /// </summary>
    private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
    {
        ObjectCreationHandling = ObjectCreationHandling.Replace
    };

    #region Save
    public static void SaveData(string filePath, object obj)
    {

        // Only the persistentDataPath folder is ensured. filePath is written as given, so any
        // subfolder in it must already exist.
        DirectoryInfo dirInfo = new DirectoryInfo(Application.persistentDataPath);
        //判断文件夹是否存在
        if (!dirInfo.Exists)
        {
            //不存在则创建
            Directory.CreateDirectory(dirInfo.ToString());
        }
        byte[] bytes = Serialize(obj);
        File.WriteAllBytes(filePath, bytes);
    }

    /// <summary>
    /// Needed because Serialize refuses any object whose type does not carry this attribute.
    /// </summary>
    [Serializable]
    public class Player
    {
        public int money;

        public Dictionary<string, bool> achievementListDic;
        public Dictionary<string, bool> achievementListPho;
        public List<string> characterList;
        public string characterName;

        public int highScore;
        public bool firstOpen;

        public string giftTime;
        public int watchNumber;

        /// <summary>
        /// Defaults for a brand-new save: one owned character that is also the selected one,
        /// firstOpen set, watchNumber 5 and an empty giftTime. money and highScore start at zero.
        /// </summary>
        public Player()
        {
            achievementListDic = new Dictionary<string, bool>();
            achievementListPho = new Dictionary<string, bool>();

            characterList = new List<string> { "MuscleMan" };
            characterName = "MuscleMan";

            firstOpen = true;

            giftTime = "";
            watchNumber = 5;
        }
    }
    #endregion
    #region Load
    /// <summary>
    /// Logs and returns null when the file is missing, empty or not valid JSON for T, so callers
    /// must handle a null save. IO errors other than a missing file are not caught here.
    /// </summary>
    public static T LoadData<T>(string filePath) where T : class
    {
        //判断文件是否存在
        if (!File.Exists(filePath))
        {
            Debug.LogError("文件不存在，请检查路径是否有误！");
            return default;
        }

        //读取文件
        byte[] bytes = File.ReadAllBytes(filePath);
        //判断读取到的值是否为0
        if (bytes.Length == 0)
        {
            Debug.LogError("无数据！");
            return default;
        }

        //反序列化并返回
        return Deserialize<T>(bytes);
    }
    #endregion

    #region 序列化
    private static byte[] Serialize(object targetObj)
    {
        //健壮性判断，看看目标类是否为空，如果为空或者不支持序列化返回null
        if (targetObj == null || !targetObj.GetType().IsSerializable)
        {
            Debug.LogError("目标类为空，或者无法序列化，如无法序列化，请检查类是否添加[Serializable]特性");
            return null;
        }
        //做一个序列化操作
        string json = JsonConvert.SerializeObject(targetObj, JsonSettings);
        //把序列化后的信息转化为字节数组
        return Encoding.UTF8.GetBytes(json);
    }

    private static T Deserialize<T>(byte[] data) where T : class
    {
        try
        {
            string json = Encoding.UTF8.GetString(data);
            return JsonConvert.DeserializeObject<T>(json, JsonSettings);
        }
        catch (JsonException)
        {
            Debug.LogError("存档数据无法解析！");
            return null;
        }
    }
    #endregion
}
