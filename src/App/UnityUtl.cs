/*
 * Static helpers for Unity scenes: timestamped logging, building sprite objects, replacing single
 * coordinates of vectors and transforms, reading sprites, destroying tagged objects and running a
 * callback after a delay. Several take or build F# function values; DestroyAllWithTag hands a
 * small F# function object to the F# array iterator. The Android check is computed once by
 * PlatformInfo's static constructor and afterwards only read from a field.
 */
using System;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UMF=UnityEngine.UI;
using AU42 = com.shephertz.app42.paas.sdk.csharp;
using App;


public static partial class UnityUtl{
    public static Boolean isAndroid { get { return PlatformInfo.IsAndroidBuild; } }

    public static void LogWithTimestamp<T>(T x){
        
            // The curried F# format "%A %A" takes a TimeSpan and then the value; InvokeFast
            // applies both at once, so the log line shows the time of day followed by the value in
            // F#'s structural print form.
            var format = ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<TimeSpan, FSharpFunc<T, string>>, Unit, string, string, Tuple<TimeSpan, T>>("%A %A"));
            Debug.Log(FSharpFunc<TimeSpan, T>.InvokeFast(format, DateTime.Now.TimeOfDay, x));
        
    }

     //创建一个新的图片对象并且设置图片
        //参见：http://docs.unity3d.com/ScriptReference/SpriteRenderer.html
        public static GameObject CreateSpriteObject(String name, GameObject parent){
            var gameObj = new GameObject();
            // parent must not be null, since its transform is read; the object is parented before
            // setSprite receives it.
            gameObj.transform.parent = parent.transform;            
            gameObj.AddComponent(typeof(SpriteRenderer));
                       
            setSprite(name, gameObj);
            return gameObj;
        }

    public static Vector2 SetVector2X(Vector2 m, float x){
        // Vectors are structs, so these helpers return a changed copy and leave the argument as it
        // was.
        return new Vector2(x, m.y);
    }

    public static Vector2 SetVector2Y(Vector2 m, float y){
        return new Vector2(m.x, y);
    }

    public static Vector3 SetVector3X(Vector3 m, float x){
        return new Vector3(x, m.y,m.z);
    }

    public static Vector3 SetVector3Y(Vector3 m, float y){
        return new Vector3(m.x, y,m.z);
    }

    //主要用来设置位置和大小
    //当你想在一个MonoBehaviour类里直接调用  this.gameObject.transform这样的代码时,用这一组函数
    //所有的gameObject默认X轴向右，Y轴向上
    public static void SetPosition(GameObject m, float x, float y){
        // Only the world x and y change; the current z is kept.
        m.transform.position = new Vector3(x, y, m.transform.position.z);
    }

    public static void SetScaleX(GameObject m,float x){        
        // The y scale is kept, but z scale is always set to 1 rather than preserved.
        m.transform.localScale = new Vector3(x,m.transform.localScale.y, 1);        
    } 
    // 设置Position
     public static void SetLocalPosition(GameObject m, float x, float y){
        m.transform.localPosition = new Vector3(x, y, m.transform.localPosition.z);
    }

    public static void SetLocalX(GameObject m, float x){
        m.transform.localPosition = new Vector3(x, m.transform.localPosition.y, m.transform.localPosition.z);
    }

    public static void SetLocalY(GameObject m, float y){
        m.transform.localPosition = new Vector3(m.transform.localPosition.x, y, m.transform.localPosition.z);
    }

    public static void SetLocalZ(GameObject m, float z){
        m.transform.localPosition = new Vector3(m.transform.localPosition.x, m.transform.localPosition.y, z);
    }

    public static void SetLocalXY(GameObject m, float _x, float _y){
         // localPosition returns a copy, so the coordinates are changed on a local and written
         // back in one assignment.
         var localPosition = m.transform.localPosition;
        localPosition.x = _x;
        localPosition.y = _y;
        m.transform.localPosition = localPosition;
    }

    public static Sprite GetSprite(GameObject obj){
        SpriteRenderer spr = getSpriteRenderer(obj);
        // When Utilities.isNull reports the renderer lookup as null, the method returns a null
        // sprite instead of reading from it.
        if(Utilities.isNull(spr)){
            return null;
        }else{
            return spr.sprite;
        }
    }

    /// <summary>
    /// 删除多个GameObject
    /// </summary>
    /// <param name="name">tag名</param>
    public static void DestroyAllWithTag(String name){               
        var items = GameObject.FindGameObjectsWithTag(name);
        FSharpFunc<GameObject, Unit> destroyer = new GameObjectDestroyer();
        // Unity's Destroy takes effect at the end of the current frame, so the objects remain
        // until then.
        ArrayModule.Iterate(destroyer, items);     

    }
    

 
    /// <summary>
    /// 通过 MonoBehaviour 类和时间(秒)及 回调函数来设置一个定时器
    /// </summary>
    /// <param name="m">运行该函数的类</param>
    /// <param name="time">定时器的时间 单位:秒</param>
    /// <param name="callback">运行完后回调的函数</param>
    public static void RunDelayed(MonoBehaviour m, float time, FSharpFunc<Unit, Unit> callback){
        // The coroutine runs on m: if m is destroyed or its game object deactivated before the
        // time elapses, the callback never runs.
        m.StartCoroutine(DelayedCallbackSequence(time, callback));
    }

    private static IEnumerator DelayedCallbackSequence(float time, FSharpFunc<Unit, Unit> callback){
        // WaitForSeconds counts scaled time, so a time scale of 0 holds the callback back
        // indefinitely.
        yield return new WaitForSeconds(time);
        // null is how F#'s unit value is passed from C#.
        callback.Invoke(null);
    }

    [Serializable]
    internal class GameObjectDestroyer : FSharpFunc<GameObject, Unit>{
        internal GameObjectDestroyer(){
        }

        /// <summary>
        /// Returning null yields F#'s unit, which is what FSharpFunc&lt;GameObject, Unit&gt;
        /// requires.
        /// </summary>
        public override Unit Invoke(GameObject obj){
            UnityEngine.Object.Destroy(obj);
            return null;
        }
    }
}

namespace App {
    internal static class PlatformInfo{
        internal static readonly bool IsAndroidBuild;

        static PlatformInfo(){
            // Application.platform reports the running platform, so this is false in the editor
            // even when Android is the build target.
            IsAndroidBuild = Application.platform == RuntimePlatform.Android;
        }
    }
}
