/*
 * Gives a caller a stateful player, either ready-made or wrapping an IMediaPlayerCore the caller
 * supplies.
 */
namespace DSMediaPlayerCore
{
    public interface IMediaPlayerCoreFactory
    {
        IStatefulMediaPlayerCore GetStatefulMediaPlayerWithMediaElement { get; }

        IStatefulMediaPlayerCore GetStatefulMediaPlayerFromMediaPlayerCore(IMediaPlayerCore mediaPlayerCore);
    }
}
