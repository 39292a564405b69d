/*
 * Supplies a XAML property's value from an ObjectBinder's BoundObject, and keeps writing that
 * value into the target each time the binder raises Changed. ProvideValue records the target
 * object and property from the IProvideValueTarget service and returns the first value.
 * ObjectBinderChanged later uses that stored pair to write each new value, converted by Convert,
 * through SetValue for a dependency property or through reflection for a CLR property. Setting
 * ObjectBinder moves the Changed subscription from the old binder to the new one.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;

namespace GalviRa
{
    /// <summary>
    /// Provides support for bindings to a <c>ObjectBinder</c> instance.
    /// </summary>
    public class ObjectBinderBindingExtension : MarkupExtension
    {
        #region Members
        /// <summary>
        /// Filled in by ProvideValue; until then both are null, so ObjectBinderChanged writes
        /// nothing.
        /// </summary>
        private object m_targetObject;
        private object m_targetProperty;
        private ObjectBinder m_objectBinder;

        #endregion
        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectBinderBindingExtension" /> class.
        /// </summary>
        public ObjectBinderBindingExtension()
            : base()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the conversion data.
        /// </summary>
        /// <value>The conversion data.</value>
        public ObjectBinder ObjectBinder
        {
            get
            {
                return m_objectBinder;
            }

            set
            {
                // The reference check keeps a reassignment of the same binder from adding a second
                // Changed handler.
                if (value != m_objectBinder)
                {
                    if (null != m_objectBinder)
                    {
                        // Detach from the previous binder so its changes no longer reach this
                        // target.
                        m_objectBinder.Changed -= ObjectBinderChanged;
                    }

                    m_objectBinder = value;

                    if (null != m_objectBinder)
                    {
                        m_objectBinder.Changed += ObjectBinderChanged;
                    }
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called when the conversion data changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ObjectBinderChanged(object sender, EventArgs e)
        {
            ObjectBinder objectBinder = (ObjectBinder)sender;

            // A dependency property target is written with SetValue, and a CLR property target
            // through reflection; any other kind of target is ignored.
            DependencyProperty depProp = m_targetProperty as DependencyProperty;
            if (null != depProp)
            {
                DependencyObject targetObject = (DependencyObject)m_targetObject;
                // Converted to the property's declared type, so a string "12" bound to an int
                // property is stored as 12.
                object toValue = Convert(objectBinder.BoundObject, depProp.PropertyType);
                targetObject.SetValue(depProp, toValue);
            }
            else
            {
                PropertyInfo propInfo = m_targetProperty as PropertyInfo;
                if (null != propInfo)
                {
                    object toValue = Convert(objectBinder.BoundObject, propInfo.PropertyType);
                    propInfo.SetValue(m_targetObject, toValue, null);
                }
            }
        }

        /// <summary>
        /// Converts the specified object to the specified type.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="toType">The type.</param>
        /// <returns>The converted object.</returns>
        private static object Convert(object obj, Type toType)
        {
            object result = null;

            try
            {
                // Conversion uses the current culture, so a string such as "3,5" reads as 3.5
                // under a culture whose decimal separator is a comma.
                result = System.Convert.ChangeType(obj, toType, CultureInfo.CurrentCulture);
            }
            catch (InvalidCastException)
            {
                // Each conversion failure falls back to the unconverted value, and SetValue then
                // decides whether that value is accepted.
                result = obj;
            }
            catch (FormatException)
            {
                result = obj;
            }
            catch (OverflowException)
            {
                result = obj;
            }

            return result;

        }
        #endregion
        #region Dependency Properties

        /// <summary>
        /// ProvideValue.
        /// </summary>
        /// <param name="serviceProvider">The service provider.</param>
        /// <returns>
        /// The bound object.
        /// </returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            object result = null;

            if (null != serviceProvider)
            {
                IProvideValueTarget target = (IProvideValueTarget)serviceProvider.GetService(typeof(IProvideValueTarget));

                m_targetObject = target.TargetObject;
                m_targetProperty = target.TargetProperty;
            }

            // While the binder holds no value, the target gets a default instead.
            if (null == ObjectBinder.BoundObject && null != m_targetProperty)
            {
                PropertyInfo propInfo = m_targetProperty as PropertyInfo;
                if (null != propInfo)
                {
                    // For a CLR property this is a new instance of its type; a type with no public
                    // parameterless constructor throws MissingMethodException here and leaves
                    // result null.
                    try
                    {
                        result = Activator.CreateInstance(propInfo.PropertyType);
                    }
                    catch (MissingMethodException)
                    {
                    }
                }

                if (null == result)
                {
                    // For a dependency property the target's current value is kept.
                    DependencyProperty depProp = m_targetProperty as DependencyProperty;
                    if (null != depProp)
                    {
                        result = ((DependencyObject)m_targetObject).GetValue(depProp);
                    }
                }
            }

            // The binder's value is returned when it was set, or when neither default could be
            // produced.
            if (null == result)
            {
                result = ObjectBinder.BoundObject;
            }

            return result;
        }

        #endregion
    }
}
