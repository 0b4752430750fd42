using System;
using System.Runtime.InteropServices;

namespace DSMediaPlayerCore.FrameRateRelated
{
    /// <summary>
    /// Reads a file's stream details through the MediaInfo library. The narrow MediaInfoA calls
    /// are used because the wide ones take wchar_t, which is four bytes on Linux; under Mono,
    /// DSMediaPlayerCore.dll.config maps MediaInfo.dll to libmediainfo.so.0.
    /// </summary>
    public class FrameRateHelper
    {
        private const String MediaInfoLibrary = "MediaInfo.dll";
        private const Int32 InfoText = 1;
        private const Int32 InfoName = 0;

        private IntPtr _handle;

        /// <summary>
        /// The first video stream's rate as MediaInfo gives it, such as "25.000", or an empty
        /// string when the file has no video.
        /// </summary>
        public String FrameRate
        {
            get
            {
                return Get(StreamKind.Video, 0, "FrameRate");
            }
        }

        /// <summary>
        /// A file that is already open is closed first, so each Open starts from a new handle.
        /// </summary>
        public void Open(String fileName)
        {
            Close();
            _handle = MediaInfoA_New();
            MediaInfoA_Open(_handle, fileName);
        }

        public String Get(StreamKind streamKind, Int32 streamNumber, String parameter)
        {
            IntPtr value = MediaInfoA_Get(_handle, (Int32)streamKind, (IntPtr)streamNumber, parameter, InfoText, InfoName);
            return Marshal.PtrToStringAnsi(value);
        }

        /// <summary>
        /// Also frees the handle, so a second call, or one before Open, does nothing.
        /// </summary>
        public void Close()
        {
            if (IntPtr.Zero == _handle)
            {
                return;
            }

            MediaInfoA_Close(_handle);
            MediaInfoA_Delete(_handle);
            _handle = IntPtr.Zero;
        }

        [DllImport(MediaInfoLibrary)]
        private static extern IntPtr MediaInfoA_New();

        [DllImport(MediaInfoLibrary)]
        private static extern UIntPtr MediaInfoA_Open(IntPtr handle, String fileName);

        [DllImport(MediaInfoLibrary)]
        private static extern IntPtr MediaInfoA_Get(IntPtr handle, Int32 streamKind, IntPtr streamNumber, String parameter, Int32 kindOfInfo, Int32 kindOfSearch);

        [DllImport(MediaInfoLibrary)]
        private static extern void MediaInfoA_Close(IntPtr handle);

        [DllImport(MediaInfoLibrary)]
        private static extern void MediaInfoA_Delete(IntPtr handle);
    }
}
