/*
 * Collects a time range, a user and a remark for one device, builds a CommentMeasureDataEntity
 * from them and hands it to a callback supplied by LoadUI. LoadUI must run before OK is pressed,
 * because it stores the device ID and both callbacks that OnAcceptAsync calls. The user list it
 * receives is the same list object that OnAcceptAsync later extends.
 */
using DatabaseEntity.dbKSP3;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TALVIRIX.DesktopApp.CustomUI.UserControls.DialogControls;

namespace TALVIRIX.DesktopApp.CustomUI.UserControls.CommentReportDataControls
{
    /// <summary>
    /// A comment on a time range of a sensor by a user of the list: sent through sendDataComment (a count &gt; 0 when
    /// saved); a user not in the list yet is added and the list saved through saveUsers.
    /// </summary>
    public class CommentReportDataControl : DialogControlBase
    {
        private readonly DateTimePicker pickerFrom = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd.MM.yyyy HH:mm:ss", ShowUpDown = true };
        private readonly DateTimePicker pickerTo = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd.MM.yyyy HH:mm:ss", ShowUpDown = true };
        private readonly ComboBox comboUser = new ComboBox { DropDownStyle = ComboBoxStyle.DropDown };
        private readonly TextBox textComment = new TextBox { Multiline = true, Height = 80 };
        private Guid idDevice;
        private List<string> users = new List<string>();
        private Func<CommentMeasureDataEntity, Task<int>> sendDataComment;
        private Func<List<string>, Task<bool>> saveUsers;

        public CommentReportDataControl()
        {
            Size = new Size(460, 260);
            AddRow("Từ (From):", pickerFrom);
            AddRow("Đến (To):", pickerTo);
            AddRow("Người ghi (User):", comboUser);
            AddRow("Ghi chú (Remark):", textComment);
        }

        public DateTime FromTime { get => pickerFrom.Value; set => pickerFrom.Value = value; }
        public DateTime ToTime { get => pickerTo.Value; set => pickerTo.Value = value; }
        public string UserName { get => comboUser.Text; set => comboUser.Text = value; }
        public string Comment { get => textComment.Text; set => textComment.Text = value; }

        public void LoadUI(Guid idDevice, DateTime fromTime, DateTime toTime, List<string> users,
            Func<CommentMeasureDataEntity, Task<int>> sendDataComment, Func<List<string>, Task<bool>> saveUsers)
        {
            this.idDevice = idDevice;
            // A null list becomes an empty one; otherwise the caller's list object is kept, so a
            // user added on accept also appears in the caller's list.
            this.users = users ?? new List<string>();
            this.sendDataComment = sendDataComment;
            this.saveUsers = saveUsers;
            FromTime = fromTime;
            ToTime = toTime;
            comboUser.Items.Clear();
            comboUser.Items.AddRange(this.users.ToArray());
            // Preselects the first known user; with no users the box starts empty and a name must
            // be typed.
            UserName = this.users.FirstOrDefault() ?? "";
            Comment = "";
        }

        protected override async Task<bool> OnAcceptAsync()
        {
            var userName = UserName?.Trim();
            // The user is checked after trimming and the remark only for being blank. Equal From
            // and To pass; only a To earlier than From fails. Returning false leaves the dialog
            // open.
            if (string.IsNullOrEmpty(userName) || string.IsNullOrWhiteSpace(Comment) || ToTime < FromTime)
            {
                DialogHelper.Warning("Vui lòng nhập người ghi, ghi chú và khoảng thời gian hợp lệ.");
                return false;
            }
            // CreateTime is the local clock at the moment of accepting, and the remark is stored
            // trimmed.
            var comment = new CommentMeasureDataEntity()
            {
                ID = Guid.NewGuid(),
                IDDevice = idDevice,
                FromTime = FromTime,
                ToTime = ToTime,
                UserName = userName,
                Comment = Comment.Trim(),
                CreateTime = DateTime.Now,
            };
            // A result of zero or less keeps the dialog open without a message; an exception from
            // the callback is caught, logged and shown by AcceptAsync in the base class.
            if (await sendDataComment(comment) <= 0) return false;
            // Contains compares exactly and case-sensitively, so "op1" and "OP1" count as
            // different users; the dialog's outcome does not depend on what saveUsers returns.
            if (!users.Contains(userName))
            {
                users.Add(userName);
                await saveUsers(users);
            }
            return true;
        }
    }
}
