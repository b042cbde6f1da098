/*
 * Empty virtual lifecycle hooks for enter, pause, resume and exit, which SettingPanel and
 * StopPanel override.
 */
using UnityEngine;

public class BasePanel : MonoBehaviour 
{
    //入场
    public virtual void OnEnter(){}
    //暂停
    public virtual void OnPause(){}
    //恢复
    public virtual void OnResume(){}
    //出场
    public virtual void OnExit(){}
}
