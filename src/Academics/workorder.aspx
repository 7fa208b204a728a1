<%@ Page Title="Work Orders" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="workorder.aspx.cs" Inherits="Academics_workorder" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <table width="100%" cellpadding="2" cellspacing="0">
        <tr>
            <td class="subMainHead" align="left">Department:
                <asp:DropDownList ID="ddlDepartment" runat="server" ClientIDMode="Static" />
            </td>
        </tr>
        <tr>
            <td align="left"><div id="divEmployees"></div></td>
        </tr>
    </table>
    <div id="divWorkOrder"></div>
    <script type="text/javascript">
        // the department's teaching staff
        function FillEmployees(ddl) {
            $('#divWorkOrder').html('');
            if (ddl.value == '-1') { $('#divEmployees').html(''); return; }
            var res = Academics_workorder.FillEmployees(parseInt(ddl.value));
            $('#divEmployees').html(res.error == null ? res.value : res.error.Message);
            ResizeIFrame();
        }

        // the work orders of the chosen employees (-All- = every one listed)
        function ShowWorkOrder() {
            var ddl = document.getElementById('ddlEmployee'), codes = [], names = [];
            for (var i = 1; i < ddl.options.length; i++) {
                if (ddl.options[0].selected || ddl.options[i].selected) {
                    codes.push(ddl.options[i].value);
                    names.push(ddl.options[i].text);
                }
            }
            if (codes.length == 0) { alert('Select the employees'); return; }
            var res = Academics_workorder.ShowWorkOrder(_getComboText(document.getElementById('ddlDepartment')), codes, names);
            $('#divWorkOrder').html(res.error == null ? res.value : res.error.Message);
            ResizeIFrame();
        }

        $(function () {
            var ddl = document.getElementById('ddlDepartment');
            if (ddl != null && ddl.value != '-1') FillEmployees(ddl);
        });
    </script>
</asp:Content>
