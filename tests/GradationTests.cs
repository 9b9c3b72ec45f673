using System;
using System.Linq;
using Eltenix.WpfGradation;
using nicoAE.Plugin.Interface;
using Xunit;

namespace Eltenix.WpfGradation.Tests
{
    public class GradationTests
    {
        // The host pairs each editor with the default property at the same position, and
        // ProcessingImage looks each value up by that name. Initialize needs WPF, which Mono lacks.
        [Theory]
        [InlineData(typeof(LinearGradation))]
        [InlineData(typeof(RadialGradation))]
        public void ControlsAndDefaultPropertiesShareNamesInOrder(Type effectType)
        {
            using (IEffect effect = (IEffect)Activator.CreateInstance(effectType))
            {
                string[] controls = effect.GetControls().Select(c => c.PropertyName).ToArray();
                string[] defaults = effect.GetDefaultProperty().Select(p => p.PropertyName).ToArray();

                Assert.Equal(14, controls.Length);
                Assert.Equal(controls, defaults);
            }
        }
    }
}
