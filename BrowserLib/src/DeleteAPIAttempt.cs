/*
 * One file delete attempt: target file name, retry count, time and outcome.
 */
using System;

public class DeleteAPIAttempt
{
    public string filename;
    public int retries;
    public DateTime date;
    public bool success;
}
