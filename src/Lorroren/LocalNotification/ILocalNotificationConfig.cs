/*
 * Supplies an int upper limit for local notifications.
 */
namespace Lorroren.LocalNotification {
    public interface ILocalNotificationConfig {
        int GetNotificationUpperLimit();
    }
}
