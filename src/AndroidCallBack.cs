/*
 * Receives ad event strings in ADCallback and hands each one to ADMananger.instance.Callback,
 * which needs that singleton set first.
 */
using UnityEngine;

public class AndroidCallBack : MonoBehaviour
{
   public void ADCallback(string callbackStr)
   {
       ADMananger.instance.Callback(callbackStr);
       LogCallback(callbackStr);
   }
    
   public void LogCallback(string LogStr)
   {
   }
   
   public void ChannerCallback(string ChannerName)
   {
   }
   
   public void ECPMCallback(string ECPMPrice)
   {
   }
}
