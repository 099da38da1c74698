/*
 * Contract for a track behaviour run as an enumerator, with readiness check and cleanup.
 */
using System.Collections;

public interface ITrackTypeCollect
{
    public IEnumerator RunFunction();
    public bool isReady();

    public void TrackResourceClear();
}
