/*
 * Packages one case together with its media items under a chunk id, directory and version string.
 */
using System.Collections.Generic;

namespace QuasaNor.Api.Domain
{
    public class MobileCopyChunkDescriptionDTO
    {
        public MobileCopyChunkDescriptionDTO()
        {
            // Starts empty so items can be added at once; entries are keyed by a string chosen by
            // the caller.
            MediaItems = new Dictionary<string, MediaItemDTO>();
        }

        public string ChunkId { get; set; }

        public string ChunkDirectory { get; set; }

        public CaseDTO Case { get; set; }

        public string Version { get; set; }

        public Dictionary<string, MediaItemDTO> MediaItems { get; set; }
    }
}
