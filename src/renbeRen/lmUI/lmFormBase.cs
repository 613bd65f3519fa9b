/*
 * Base form for pages that show a row of lmEQParam columns over a shared lmEQPanel and keep both
 * in step with the device. Init is called with the panel; it stores the panel, runs the three
 * virtual setup steps in order, and subscribes to the panel's change event. A column edit redraws
 * the panel only while this page is active, but the band is passed to SendEQ either way. A drag on
 * the panel is ignored unless this page is active and the sender is one of this page's bands.
 */
using System;
using System.Windows.Forms;
using lmComm;

namespace renbeRen.lmUI
{
    /// <summary>
    /// 带参量列的页面的基类（FormMusic、FormMIC 和输出的 EQ 页面）。
    /// 派生类在 InitEQs 中给出参量，在 InitEQParams 中建立参数列，在 InitEQOption 中登记选项事件。
    /// 活动页面上，参数列的改动重画 EQPanel，EQPanel 上的拖动刷新参数列；两者都把该参量发给设备。
    /// </summary>
    public class lmFormBase : Form
    {
        private lmEQPanel _EQPanel;
        private int _EQNum;
        /// <summary>
        /// EQs and EQParams are parallel arrays: column i shows band i, and InitEQParams expects
        /// EQs to be at least as long as EQParams.
        /// </summary>
        private lmEQ.lmEQ[] _EQs;
        private lmEQParam[] _EQParams;
        private bool _isActive = false;
        private int _activeEQIndex = 0;
        private int _activeFilterIndex = 0;
        /// <summary>
        /// Module index sent with every band in SendEQ. This class never assigns it, so it stays 0
        /// until a derived page does.
        /// </summary>
        protected short _currModuleIndex;

        #region init

        /// <summary>
        /// 依次调用 InitEQs、InitEQParams、InitEQOption，并登记 EQPanel 的参量改动事件
        /// </summary>
        public void Init(lmEQPanel panel)
        {
            _EQPanel = panel;
            InitEQs();
            InitEQParams();
            InitEQOption();
            panel.RegisterEQChangeEventHandler(new EventHandler(EQPanel_EQChanged));
        }

        protected virtual void InitEQs()
        {
        }

        /// <summary>
        /// 把每个已有的参数列绑定到它的参量并读入参量的值（派生类建好参数列后调用，刷新时也调用）
        /// </summary>
        protected virtual void InitEQParams()
        {
            // Runs over every column again on refresh. RegisterEQChangedHandler and the -=/+= pair
            // on Enter keep each handler subscribed only once.
            for (int i = 0; i < _EQParams.Length; i++)
            {
                _EQParams[i].BindingEQ(_EQs[i]);
                _EQParams[i].RegisterEQChangedHandler(new EventHandler(EQParam_EQChanged));
                // Enter is removed before it is added because this method runs again on refresh,
                // and a second subscription would activate the column twice per entry.
                _EQParams[i].Enter -= new EventHandler(EQParam_Enter);
                _EQParams[i].Enter += new EventHandler(EQParam_Enter);
            }
        }

        protected virtual void InitEQOption()
        {
        }

        public virtual void InitUIFormData()
        {
        }

        #endregion

        #region properties

        public lmEQPanel EQPanel
        {
            get { return _EQPanel; }
        }

        public int EQNum
        {
            get { return _EQNum; }
            set { _EQNum = value; }
        }

        public lmEQ.lmEQ[] EQs
        {
            get { return _EQs; }
            set { _EQs = value; }
        }

        public lmEQParam[] EQParams
        {
            get { return _EQParams; }
            set { _EQParams = value; }
        }

        /// <summary>
        /// 共用的 EQPanel 正绑定本页面时为 true
        /// </summary>
        public bool isActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }

        public int activeEQIndex
        {
            get { return _activeEQIndex; }
            set { _activeEQIndex = value; }
        }

        public int activeFilterIndex
        {
            get { return _activeFilterIndex; }
            set { _activeFilterIndex = value; }
        }

        #endregion

        #region EQ

        /// <summary>
        /// 标出第 index 列为当前列
        /// </summary>
        public void ActiveEQParam(int index)
        {
            // An index that matches no column, such as -1, clears every highlight.
            _activeEQIndex = index;
            for (int i = 0; i < _EQParams.Length; i++)
            {
                _EQParams[i].isActive = (i == index);
            }
        }

        private void EQParam_Enter(object sender, EventArgs e)
        {
            // Entering a column makes it current here and, only when this page is bound to the
            // panel, also selects the same band on the panel.
            ActiveEQParam(Array.IndexOf(_EQParams, sender));
            if (_isActive)
            {
                _EQPanel.ActiveEQ(_activeEQIndex);
            }
        }

        /// <summary>
        /// 参数列已改了参量：重画曲线并发送
        /// </summary>
        private void EQParam_EQChanged(object sender, EventArgs e)
        {
            if (_isActive)
            {
                _EQPanel.UpdateAllEQ();
            }
            SendEQ((sender as lmEQParam).EQ);
        }

        /// <summary>
        /// EQPanel 上拖动了参量（sender 为该参量）：只有活动页面刷新它的列并发送
        /// </summary>
        private void EQPanel_EQChanged(object sender, EventArgs e)
        {
            // The panel may be showing another page's bands. An inactive page, or a sender not
            // found in _EQs, gives -1 and stops here.
            int index = _isActive ? Array.IndexOf(_EQs, sender) : -1;
            if (index < 0)
            {
                return;
            }
            // Refreshes the column's labels, marks it as current, then sends the band that was
            // dragged.
            _EQParams[index].UpdateParam();
            ActiveEQParam(index);
            SendEQ(_EQs[index]);
        }

        /// <summary>
        /// 把一个参量写到设备
        /// </summary>
        protected virtual void SendEQ(lmEQ.lmEQ EQ)
        {
            // Writes through the shared service instance, tagged with _currModuleIndex; derived
            // pages can override this to send differently.
            lmCommService.GetInstance().UpdateEQ(_currModuleIndex, EQ);
        }

        #endregion
    }
}
