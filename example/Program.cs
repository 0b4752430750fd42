using System;
using System.IO;
using System.Windows;

namespace DSMediaPlayerCore.Example
{
    /// <summary>
    /// Plays the media file named on the command line in a window, and writes each state change
    /// and each error of the player to the console.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(String[] args)
        {
            if (1 != args.Length)
            {
                Console.WriteLine("Usage: DSMediaPlayerCore.Example <media file>");
                return;
            }

            IStatefulMediaPlayerCore player = MediaPlayerCoreFactory.Instance.GetStatefulMediaPlayerWithMediaElement;
            player.StateChanged += (sender, e) => Console.WriteLine("State: " + e.NewState);
            player.ErrorOccurred += (sender, e) => Console.WriteLine("Error: " + e.ErrorReason + ": " + e.Exception.Message);

            Window window = new Window { Title = args[0], Content = player.PreviewWindow };
            window.Closed += (sender, e) => player.Dispose();

            // The player makes a Uri of the path, which must be absolute.
            player.LoadAndPlayFile(Path.GetFullPath(args[0]));
            new Application().Run(window);
        }
    }
}
