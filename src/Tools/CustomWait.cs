/*
 * Sets an application-wide wait cursor until Stop clears it; calls are not counted.
 */
using System.Windows.Input;

namespace OBDATEC
{
    /// <summary>
    /// 耗时操作时显示等待光标
    /// </summary>
    public static class CustomWait
    {
        public static void Start()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public static void Stop()
        {
            Mouse.OverrideCursor = null;
        }
    }
}
