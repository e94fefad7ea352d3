using System;
using QuasaNor.Api.Domain;
using SQLite;

namespace QuasaNor.Client.Domain
{
    [Table("StoredDevice")]
    public class StoredDevice
    {
        [PrimaryKey, AutoIncrement]
        public Int32 Id { get; set; }

        /// <summary>
        /// The ip address this device is expected to respond on.
        /// </summary>
        [Column("IPAddress")]
        public String IPAddress { get; set; }

        /// <summary>
        /// The MAC address this device sent, for uniqueness.
        /// </summary>
        [Column("MACAddress")]
        public String MACAddress { get; set; }

        /// <summary>
        /// The name displayed for this QuasaNor enabled device.
        /// </summary>
        [Column("DisplayName")]
        public String DisplayName { get; set; }

        /// <summary>
        /// The username used to log into the device.
        /// </summary>
        [Column("Username")]
        public String Username { get; set; }

        /// <summary>
        /// The password used to log into the device.
        /// </summary>
        [Column("Password")]
        public String Password { get; set; }

        /// <summary>
        /// A flag indicating whether or not the password should be saved.
        /// </summary>
        [Column("RememberPassword")]
        public Boolean RememberPassword { get; set; }

        /// <summary>
        /// A flag indicating whether or not active stills should be downloaded for offline review.
        /// </summary>
        [Column("AutoDownloadStills")]
        public Boolean AutoDownloadStills { get { return _autoDownloadStills; } set { _autoDownloadStills = value; } }
        /// <summary>
        /// New devices download stills by default, unless the stored row says otherwise.
        /// </summary>
        private Boolean _autoDownloadStills = true;

        /// <summary>
        /// The last time this device was accessed.
        /// </summary>
        [Column("LastAccessed")]
        public DateTime? LastAccessedOn { get; set; }

        /// <summary>
        /// Gets the preferred display name (uses name first, then IP address).
        /// </summary>
        public String GetDisplayName()
        {
            // Falls back to the IP address when no name is set, including an empty name.
            if (String.IsNullOrEmpty(DisplayName)) { return IPAddress; }
            return DisplayName;
        }
    }
}
