/*
 * Defines a callback that receives a Result-typed value once it is available.
 */
namespace Com.Google.Android.Gms.Common.Api
{
  public interface ResultCallback<R> where R : Result
  {
    void onResult(R arg_Result_1);
  }
}
