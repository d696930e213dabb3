/*
 * Abstract contract for a loading-progress display that receives progress, current and total file
 * counts, and completion.
 */
using UnityEngine;

public abstract class UICutscenesEffect : MonoBehaviour
{
    public abstract void SetLoadingBarProcess(int process);//设置加载进度条
    public abstract void SetCurrentLoadFileCount(int fileProcess);//设置当前加载文件 
    public abstract void SetAllFileCount(int count);//设置文件总数
    public abstract void SetOver();//进度条完成
}
