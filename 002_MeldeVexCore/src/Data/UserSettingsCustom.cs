/*
 * Lets subclasses back each setting with their own cached field while optionally mirroring it into
 * an attached ApplicationSettingsBase. Setters always update the caller's field through ref first.
 * They then write the value under the same name into AppSettings when one is attached, ignoring
 * any exception from that write. Getters read from AppSettings whenever it is attached and fall
 * back to the passed cached value only when it is null, so attaching AppSettings switches every
 * read to the store.
 */
using System;
using System.Configuration;
using MeldeVex.Core.Data;

namespace MeldeVex.Core.Data
{
    /// <summary>
    /// Extended user settings that allows saving of custom data types instead of only strings
    /// </summary>
    public abstract class UserSettingsCustom
    {
        /// <summary>
        /// Null until AppSettings is assigned; while null, every getter and setter works on the
        /// cached values alone.
        /// </summary>
        private ApplicationSettingsBase _AppSettings = null;

        protected string ParseGetString(string iName, string iCachedValue)
        {
            return AppSettings == null ? iCachedValue : (string)AppSettings[iName];
        }

        protected void SetParameter(string iName, ulong newValue, ref ulong iCachedValue)
        {
            iCachedValue = newValue;

            try
            {
                if (AppSettings != null)
                    AppSettings[iName] = newValue;
            }
            catch (Exception e)
            {
            }
        }

        protected ulong GetParameter(string name, ulong cachedValue)
        {
            // The unboxing cast needs the stored setting to be a ulong, and unlike the setters
            // this read is not wrapped in a try.
            return AppSettings == null ? cachedValue : (ulong)AppSettings[name];
        }

        protected void SetParameter(string iName, bool newValue, ref bool cachedValue)
        {
            cachedValue = newValue;

            try
            {
                if (AppSettings != null)
                    AppSettings[iName] = newValue;
            }
            catch (Exception e)
            {
            }
        }

        protected bool GetParameter(string name, bool cachedValue)
        {
            return AppSettings == null ? cachedValue : (bool)AppSettings[name];
        }

        protected void SetParameter(string iName, string newValue, ref string iCachedValue)
        {
            iCachedValue = newValue;

            try
            {
                if (AppSettings != null)
                    AppSettings[iName] = newValue;
            }
            catch (Exception e)
            {
            }
        }

        protected string GetParameter(string name, string cachedValue)
        {
            return AppSettings == null ? cachedValue : (string)AppSettings[name];
        }

        protected void ParseSet(string iName, string newValue, ref string iCachedValue)
        {
            iCachedValue = newValue;

            try
            {
                if (AppSettings != null)
                    AppSettings[iName] = newValue;
            }
            catch (Exception e)
            {
            }
        }

        public ApplicationSettingsBase AppSettings
        {
            get { return _AppSettings; }
            set { _AppSettings = value; }
        }
    }
}
