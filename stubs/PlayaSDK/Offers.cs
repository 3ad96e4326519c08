// Stand-in for PlayaSDK, the outside offers SDK the bootstrap embedded (accepts a partner offer
// during install). No offer server is available here, so an accepted offer never completes: the
// task is cancelled.
using System.Threading.Tasks;

namespace PlayaSDK
{
    public static class Offers
    {
        public static TaskCompletionSource<string> AcceptOfferTask()
        {
            TaskCompletionSource<string> offer = new TaskCompletionSource<string>();
            offer.SetCanceled();
            return offer;
        }
    }
}
