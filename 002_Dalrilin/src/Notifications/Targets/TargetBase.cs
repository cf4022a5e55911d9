/*
 * Abstract root of notification targets. Each subclass supplies a display name, a message template
 * with placeholder tokens, and a pair of methods that build an options wizard page and read it
 * back.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

using Dalrilin.Reports;
using Dalrilin.UI.Controls;

namespace Dalrilin.Notifications.Targets
{
    /// <summary> Класс уведомления </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class TargetBase
    {
        public abstract string Name { get; }
        public abstract string MessageTemplate { get; }

        #region .ctor

        /// <summary> Класс уведомления </summary>
        protected TargetBase()
        {
        }

        #endregion .ctor
        
        #region Events

        public abstract WizardPageControlBase GetOptionsPageControl(IWizardPageAggregateService aggregateService);
        public abstract void SetOptions(WizardPageControlBase pageControl);

        #endregion

        /// <summary>
        /// Not serialized under opt-in; the alarm handler keeps one open message per unit here.
        /// </summary>
        internal List<Message> Messages { get; } = new List<Message>();
    }
}
