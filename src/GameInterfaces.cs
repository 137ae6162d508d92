/// <summary>
/// Contracts for giving data to a modal, reacting to Google Play sign-in, and supplying the next
/// scene animation data.
/// </summary>
public interface IModalDataReceiver<TData>
{
    void SetData(TData data);
}

public interface IPsdkCrossDevicePersistencyInternal
{
    void OnSignedInToGooglePlayServices();
}

public interface ISceneAnimationData
{
    CCAnimationData GetNextAnimData();
}
