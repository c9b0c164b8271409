using UnityEngine;

/// <summary>
/// Puzzle target mode. This app has no puzzle scene, so no puzzle target is ever in use and the
/// other AR modes never pause for one.
/// </summary>
public class Puzzle_Control : MonoBehaviour {
    //判斷是否正在使用拼圖識別物
    public static bool Is_Target_Puzzle;
}
