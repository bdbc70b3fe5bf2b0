/*
 * Checks a Xamarin.Essentials permission and asks the user only when the status is not Granted. It
 * returns either the checked status or the request's result.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace simaknext.Helpers
{
    public class PermissionHelper
    {
        public static async Task<PermissionStatus> CheckAndRequestPermissionAsync<T>(T permission)
            where T : Xamarin.Essentials.Permissions.BasePermission
        {
            var status = await permission.CheckStatusAsync();
            if (status != PermissionStatus.Granted)
            {
                status = await permission.RequestAsync();
            }
            return status;
        }
    }

}
