// Stand-in for Unity's post-processing stack, which can't be had here: only the colour grading members that
// the scripts in src/ call. It renders nothing; the profile only keeps the values.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }

    public class PostProcessingProfile
    {
        public ColorGradingModel colorGrading = new ColorGradingModel();
    }

    public class ColorGradingModel
    {
        // Structs, as in the stack: the scripts copy the settings, edit the copy and write it back.
        public Settings settings;

        public struct Settings
        {
            public BasicSettings basic;
        }

        public struct BasicSettings
        {
            public float postExposure;
            public float temperature;
        }
    }
}
