/*
 * A mutable name and type pair, both left null until assigned.
 */
using System;

namespace UiPath.ConversionTool.Base.Models
{
    internal class ObjectRepositoryMetadataFile
    {
        public string Name { get; set; }        
        public string Type { get; set; }
    }
}
