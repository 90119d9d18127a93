using System;

/// <summary>
/// One account: credentials, rights flags and token expiry.
/// </summary>
public class ConfigObjectEntity
{
    public String userName;
    public String userPasswordSHA256; // stored as string encoded in base64
    public DateTime dateAdded;
    public Boolean canManageUsers;
    public Boolean canBrowseFiles;
    public Boolean canDownloadFiles;
    public DateTime tokenExpiryDate;
}
