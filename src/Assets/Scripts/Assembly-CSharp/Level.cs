/*
 * Attached to each opened level; its buttons open the result window and report success or failure,
 * passing true for both of that window's flags.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
    public LevelName m_LevelName;

    public void Btn_Success()
    {
        WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).Success(true, true);
    }

    public void Btn_Failed()
    {
        WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).Failed(true, true);
    }
}
