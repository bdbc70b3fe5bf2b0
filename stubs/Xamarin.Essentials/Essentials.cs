// Stand-in for Xamarin.Essentials (the device; the served one throws on netstandard): only the members simaknext calls.
// What the device answers is static state that the host sets and reads.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        None,
        Internet
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }

    public enum AppTheme
    {
        Light,
        Dark
    }

    public static class AppInfo
    {
        public static AppTheme RequestedTheme { get; set; } = AppTheme.Light;

        public static string VersionString { get; set; } = "1.0.0";
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Granted
    }

    public static class Permissions
    {
        // Host side: the current status per permission type (absent: Granted, or Unknown when an answer is set).
        public static ConcurrentDictionary<Type, PermissionStatus> Statuses { get; } = new ConcurrentDictionary<Type, PermissionStatus>();

        // Host side: what the user answers when asked (absent: Granted).
        public static ConcurrentDictionary<Type, PermissionStatus> Answers { get; } = new ConcurrentDictionary<Type, PermissionStatus>();

        public abstract class BasePermission
        {
            public virtual Task<PermissionStatus> CheckStatusAsync()
            {
                var type = GetType();
                if (Statuses.TryGetValue(type, out var status))
                {
                    return Task.FromResult(status);
                }
                return Task.FromResult(Answers.ContainsKey(type) ? PermissionStatus.Unknown : PermissionStatus.Granted);
            }

            public virtual Task<PermissionStatus> RequestAsync()
            {
                var type = GetType();
                var answer = Answers.TryGetValue(type, out var status) ? status : PermissionStatus.Granted;
                Statuses[type] = answer;
                return Task.FromResult(answer);
            }
        }

        public class Camera : BasePermission
        {
        }

        public class LocationWhenInUse : BasePermission
        {
        }
    }

    public static class Launcher
    {
        // Host side: every URI the app opened (lock it to read while the app runs).
        public static List<string> OpenedUris { get; } = new List<string>();

        public static Task<bool> TryOpenAsync(string uri)
        {
            lock (OpenedUris)
            {
                OpenedUris.Add(uri);
            }
            return Task.FromResult(true);
        }

        public static Task OpenAsync(string uri)
        {
            return TryOpenAsync(uri);
        }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public enum GeolocationAccuracy
    {
        Medium
    }

    // The device's fix does not depend on the accuracy asked for.
    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy)
        {
        }
    }

    public static class Geolocation
    {
        // Host side: the device's fix; null means none.
        public static Location Current { get; set; }

        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            return Task.FromResult(Current);
        }
    }
}
