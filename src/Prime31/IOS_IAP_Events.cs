/*
 * Declares IOS_IAP_Events, whose only member is an IAP_Manager reference.
 */
namespace Prime31
{
    public class IOS_IAP_Events : UnityEngine.MonoBehaviour
    {

        public IAP_Manager iapManager;

    }
}
