/*
 * Callback contract that receives one finished result, whose type must implement Result.
 */
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Common.Api
{
  public interface ResultCallback<R>
      where R : Result {
    void onResult(R result);
  }
}
