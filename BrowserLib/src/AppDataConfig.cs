/*
 * Groups the configured user entries with recorded file delete attempts.
 */
using System.Collections.Generic;

public class AppDataConfig
{
    public List<ConfigObjectEntity> userList;
    public List<DeleteAPIAttempt> fileDeleteAttempts;
}
