// Stand-in for Xamarin.Auth (Xamarin.Auth.Presenters): OAuthLoginPresenter. The app imports this
// namespace (CounterOfferPage) and calls nothing in it; sign-in goes through the IdentityModel
// stand-in, so the presenter has no members.
namespace Xamarin.Auth.Presenters
{
    public class OAuthLoginPresenter
    {
    }
}
