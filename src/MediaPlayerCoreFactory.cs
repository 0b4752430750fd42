using System;

namespace DSMediaPlayerCore
{
    /// <summary>
    /// There are two way to create an instance to implement the IStatefulMediaPlayerCore interface.
    /// One way is the GetStatefulMediaPlayerWithMediaElement property.
    /// And another way is GetStatefulMediaPlayerFromMediaPlayerCore method.
    /// </summary>
    public sealed class MediaPlayerCoreFactory : IMediaPlayerCoreFactory
    {
        /// <summary>
        /// Lazy builds the single factory on first use, and by default only one thread creates it.
        /// </summary>
        private static readonly Lazy<IMediaPlayerCoreFactory> _lazyInstance =
            new Lazy<IMediaPlayerCoreFactory>(() => new MediaPlayerCoreFactory());

        public static IMediaPlayerCoreFactory Instance
        {
            get
            {
                return _lazyInstance.Value;
            }
        }

        /// <summary>
        /// Each read creates a new wrapped player; the caller owns it and must dispose it.
        /// </summary>
        public IStatefulMediaPlayerCore GetStatefulMediaPlayerWithMediaElement
        {
            get { return new StatefulMediaPlayerCore(new MediaPlayerCoreWithMediaElement()); }
        }

        /// <summary>
        /// Wraps any IMediaPlayerCore implementation, so hosts can supply their own engine.
        /// </summary>
        public IStatefulMediaPlayerCore GetStatefulMediaPlayerFromMediaPlayerCore(IMediaPlayerCore mediaPlayerCore)
        {
            return new StatefulMediaPlayerCore(mediaPlayerCore);
        }
    }
}
