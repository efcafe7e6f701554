// Stand-ins for namespaces the scripts import but use nothing from: Standard Assets' CrossPlatformInput
// and ImageEffects, and Opsive's Third Person Controller.
namespace UnityStandardAssets.CrossPlatformInput { }
namespace UnityStandardAssets.ImageEffects { }
namespace Opsive.ThirdPersonController { }
namespace Opsive.ThirdPersonController.UI { }
