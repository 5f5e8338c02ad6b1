using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using UnityEngine;

public static partial class UnityUtl{
    public static SpriteRenderer getSpriteRenderer(GameObject obj){
        return obj.GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Loads the sprite at a Resources path into the object's SpriteRenderer.
    /// </summary>
    public static void setSprite(string path, GameObject obj){
        getSpriteRenderer(obj).sprite = Resources.Load<Sprite>(path);
    }

    /// <summary>
    /// Makes an instance of the prefab at a Resources path and puts it under parent.
    /// </summary>
    public static GameObject instantiateChild(GameObject parent, string prefabPath){
        var obj = (GameObject)Object.Instantiate(Resources.Load<GameObject>(prefabPath));
        obj.transform.parent = parent.transform;
        return obj;
    }

    public static GameObject findChild(GameObject obj){
        return obj.transform.GetChild(0).gameObject;
    }

    public static void setScale(GameObject obj, float s){
        obj.transform.localScale = new Vector3(s, s, 1);
    }

    public static T ofComp<T>(GameObject obj){
        return obj.GetComponent<T>();
    }

    public static GameObject ofName(GameObject obj, string childName){
        return obj.transform.Find(childName).gameObject;
    }

    /// <summary>
    /// Places each column dx apart, centred on 0, and the objects of a column dy apart.
    /// </summary>
    public static void table(FSharpList<FSharpList<GameObject>> columns, float dx, float dy){
        var n = columns.Length;
        foreach (var column in Utilities.List.zipWithIndex(columns)){
            stackV(column.Item1, dy);
            foreach (var obj in column.Item1)
                SetLocalX(obj, (column.Item2 - (n - 1) / 2f) * dx);
        }
    }

    /// <summary>
    /// Places the objects side by side, dx apart, centred on 0.
    /// </summary>
    public static void stack(FSharpList<GameObject> objs, float dx){
        var n = objs.Length;
        foreach (var obj in Utilities.List.zipWithIndex(objs))
            SetLocalX(obj.Item1, (obj.Item2 - (n - 1) / 2f) * dx);
    }

    public static void stackV(FSharpList<GameObject> objs, float dy){
        stackV2(objs, dy, true);
    }

    /// <summary>
    /// Places the objects one below the other, dy apart: centred on 0, or from 0 downwards.
    /// </summary>
    public static void stackV2(FSharpList<GameObject> objs, float dy, bool centred){
        var top = centred ? (objs.Length - 1) / 2f * dy : 0f;
        foreach (var obj in Utilities.List.zipWithIndex(objs))
            SetLocalY(obj.Item1, top - obj.Item2 * dy);
    }

    /// <summary>
    /// Half the width the main camera shows, which is the x of its right edge.
    /// </summary>
    public static float cameraWidth(){
        return Camera.main.orthographicSize * Camera.main.aspect;
    }
}
