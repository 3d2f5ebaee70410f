/*
 * Property metadata that carries a SampleMetadataOptions value beside the default value, given
 * once through the constructor and read back through Options.
 */
using System;
using System.Windows;

namespace OBDATEC
{
    public delegate void SampleOptionChangedDelegate();
    public class SampleMetadata : FrameworkPropertyMetadata
    {
        private SampleMetadataOptions _options;

        public SampleMetadata(Object defaultValue, SampleMetadataOptions options)
            : base(defaultValue)
        {
            _options = options;
        }

        public SampleMetadataOptions Options
        {
            get { return _options; }
        }
    }
}
