/*
 * Contract for an API result that reports its outcome as a Status.
 */
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Common.Api
{
  public interface Result {
     Status getStatus();
  }
}
