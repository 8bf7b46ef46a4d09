// Stand-in for Prism's IApplicationLifecycleAware (Prism.AppModel): the pages on top and their
// view models are told when the app goes to sleep and resumes.
namespace Prism.AppModel
{
    public interface IApplicationLifecycleAware
    {
        void OnResume();

        void OnSleep();
    }
}
