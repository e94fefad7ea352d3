/*
 * Defines the data contract for a physician record with a display name and creation time.
 */
using System;

namespace QuasaNor.Api.Domain
{
    public interface IPhysicianDTO
    {
        string Id { get; set; }

        string FullName { get; set; }

        DateTime DateCreated { get; set; }

        bool SyncToGlobal { get; set; }
    }
}
