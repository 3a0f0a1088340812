// Stand-in for the IAS (cross-promotion banner) plug-in: prints what it is asked.
using UnityEngine;

public class IAS_Manager
{
    public static readonly IAS_Manager Instance = new IAS_Manager();
    public void ResetMainBanners() => Debug.Log("[IAS] reset main banners");
    public void ResetBackscreenBanners() => Debug.Log("[IAS] reset backscreen banners");
}

public class I6AdHandler : MonoBehaviour
{
    public void Refresh() => Debug.Log("[IAS] refresh " + name);
}
