/*
 * Answers whether a usable web camera exists, building one native camera object on the first call,
 * keeping it in a static field and asking Module1.HasWebCam about it on every call.
 */
using System.Runtime.InteropServices;

namespace ObsaDex.Jing.WebCam
{
    public class WebCamWrapper
    {
        private static unsafe DSWebCamera* _camera;

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool HasAUsableWebCam()
        {
            if (_camera == null)
            {
                bool hasMemory = false;
                DSWebCamera* pcamera = (DSWebCamera*)Module1.@new(28u);

                try
                {
                    // hasMemory becomes true on both branches, so the finally block deletes
                    // pcamera only when ConstructWebCamera throws; a null allocation leaves
                    // _camera null, so the next call tries again.
                    if (pcamera != null)
                    {
                        _camera = Module1.ConstructWebCamera(pcamera);
                        hasMemory = true;
                    }
                    else
                    {
                        _camera = null;
                        hasMemory = true;
                    }
                }
                finally
                {
                    if (!hasMemory)
                    {
                        Module1.delete((void*)pcamera);
                    }
                }
            }

            return Module1.HasWebCam(_camera);
        }
    }
}
