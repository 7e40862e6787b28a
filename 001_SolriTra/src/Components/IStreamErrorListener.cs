namespace SolriTra.Components
{
    /**
     * A listener of error events emitted while an image stream is shown.
     */
    public interface IStreamErrorListener {
        /// <summary>
        /// Called with the reason the image stream failed.
        /// </summary>
        void OnError(StreamErrorReason reason);
    }

    /**
     * Enum definition of error reason.
     */
    public enum StreamErrorReason {
        IO_EXCEPTION,
        OPEN_ERROR
    }
}
