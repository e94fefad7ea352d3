/*
 * Implements IPhysicianDTO as a plain data object with no logic of its own.
 */
using System;

namespace QuasaNor.Api.Domain
{
    public class PhysicianDTO : IPhysicianDTO
    {
        public string Id { get; set; }

        public string FullName { get; set; }

        public DateTime DateCreated { get; set; }

        public bool SyncToGlobal { get; set; }        
    }
}
