// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject, AndroidJNI). The phone's side,
// UnityPlayer.currentActivity, is UnityPlayerActivity in stubs/Android.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>
        /// Empty here; Unity's Call invokes the named Java method through JNI.
        /// </summary>
        public virtual void Call(string methodName, params object[] args)
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
            {
                return (T)(AndroidJavaObject)UnityPlayerActivity.current;
            }
            return null;
        }
    }

    public static class AndroidJNI
    {
        public static int AttachCurrentThread()
        {
            return 0;
        }
    }
}
