<%@ Page Title="Time Table" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="timetable.aspx.cs" Inherits="TimeTable" %>

<%@ Register Src="~/CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="uc2" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="server">
    <script type="text/javascript">
        var _semId = 0;
        var _courseId = 0;
        var _branchId = 0;
        var _section = 0;
        var _btnId="";
        var _allowNew=true;
        var _allowEdit=true;
        
        function onSelChange(sel){
            if(document.getElementById('spnHead').style.display!='block')
            {
                document.getElementById('spnHead').style.display='block';
            }
            document.getElementById('tblTimeTable').getElementsByTagName('td')[5].disabled=false;
            document.getElementById('tblTimeTable').getElementsByTagName('td')[6].disabled=false;
            document.getElementById('tblTimeTable').getElementsByTagName('td')[7].disabled=false;
        }
        
        function mouseOver(span){
            span.style.cursor="pointer";
        }
        
        function spanClick(selected,p){
            var i;
            for( i=0;i<selected.parentNode.childNodes.length;i++)
            {
                if (selected.parentNode.childNodes[i].nodeName.toLowerCase() == 'select')
                    {
                        var countable=selected.parentNode.childNodes[i];                  
                        countable.style.display='block';
                        countable.selected=true;
                        countable.focus();

                    }
                else if(selected.parentNode.childNodes[i].nodeName.toLowerCase() == 'span') {
                    selected.parentNode.childNodes[i].style.display='none';
                
              }
                
            }
            document.getElementById('tblTimeTable').getElementsByTagName('td')[5].disabled=true;
            document.getElementById('tblTimeTable').getElementsByTagName('td')[6].disabled=true;
            document.getElementById('tblTimeTable').getElementsByTagName('td')[7].disabled=true;
        }
        
        function OnTimeTableUpdateClick(btnUpdate){
            var i;
            var j;
            var k;
            var sel;var spn;
            for(i=2;i<document.getElementById('tblTimeTable').rows.length-1;i++)
            {
                for(j=1;j<document.getElementById('tblTimeTable').rows[i].cells.length;j++)
                {
                    if(document.getElementById('tblTimeTable').rows[i].cells[j].childNodes[0].style.display.toLowerCase()=='none')
                        {
                            document.getElementById('tblTimeTable').rows[i].cells[j].childNodes[0].style.display='block';
                            document.getElementById('tblTimeTable').rows[i].cells[j].childNodes[0].selected=false;
                        }
                    for( k=0;k<document.getElementById('tblTimeTable').rows[i].cells[j].childNodes.length;k++)
                    {
                        if (document.getElementById('tblTimeTable').rows[i].cells[j].childNodes[k].nodeName.toLowerCase() == 'select')
                            {
                                sel=document.getElementById('tblTimeTable').rows[i].cells[j].childNodes[k];                  
                                sel.style.display='none';
                            }
                        else if(document.getElementById('tblTimeTable').rows[i].cells[j].childNodes[k].nodeName.toLowerCase() == 'span') {
                            spn=document.getElementById('tblTimeTable').rows[i].cells[j].childNodes[k];
                            spn.style.display='block';
                      }
                
                    }
                }
            }
            document.getElementById('tblTimeTable').getElementsByTagName('td')[5].disabled=false;
            document.getElementById('tblTimeTable').getElementsByTagName('td')[6].disabled=false;
            document.getElementById('tblTimeTable').getElementsByTagName('td')[7].disabled=false;
            btnUpdate.disabled=true;
            btnUpdate.value="Edit";
            var val=document.getElementById('tblTimeTable').rows[document.getElementById('tblTimeTable').rows.length-1].cells[0].childNodes[0].rows[0].cells[0].childNodes[0].value;
            UpdateTimeTable(val,GetSubjects());
        }
        
        function UpdateTimeTable(iden,subjs)
        {
        
        var xmlHttp;
                if (window.XMLHttpRequest){
                    xmlHttp=new XMLHttpRequest();
                }else{
                    xmlHttp=new ActiveXObject("MicroSoft.XmlHttp");
                }
                xmlHttp.onreadystatechange=function(){
                    if(xmlHttp.readyState==4){
                        if(xmlHttp.status==200){
                            var childnodes=xmlHttp.responseXML.childNodes;
                            var retNodes=xmlHttp.responseXML;
                            var ret=retNodes.getElementsByTagName("string");
                            _onTimeTableUpdateClick(ret.item(0).textContent,context);
                        }
                    }
                }
                xmlHttp.open("POST","timetable.aspx/UpdateTimeTable",true);
                xmlHttp.setRequestHeader("Content-Type", "application/json; charset=utf-8");
                var context='content';
                xmlHttp.send("{'SelectionId':"+iden+",'SubjectCodes':'"+subjs+"'}");
        
        }
        
        function GetTimeTable()
        {
        if (document.URL.indexOf('background.aspx') == -1)
            _setStyleFocus('LnkTimeTable',1);
        _onDropDownChange();                    
        }
        
        function GetSubjects(){
            var i;
            var j;
            var sel;
            var val="";
            for( i=1;i<document.getElementById('tblTimeTable').rows.length-1;i++)
            {
                for(j=1;j<document.getElementById('tblTimeTable').rows[i].cells.length;j++)
                {
                    for( k=0;k<document.getElementById('tblTimeTable').rows[i].cells[j].childNodes.length;k++)
                    {
                        if (document.getElementById('tblTimeTable').rows[i].cells[j].childNodes[k].nodeName.toLowerCase() == 'select')
                            {
                                sel=document.getElementById('tblTimeTable').rows[i].cells[j].childNodes[k];                  
                                val+=sel.options[sel.selectedIndex].text+"~";
                                
                            }
                    }
                }
                val+="+";
            }
            return val;
        }
        
        function OnTimeTableCancelClick()
        {
            GetTimeTable();
        }
        
        function _onTimeTableUpdateClick(response,context){
            if(response!='') alert(response);
            GetTimeTable();
        }

        function _setStyleFocus(id,n){
            var link=document.getElementById(id);
            if(link!=null) link.focus();
        }

        function MouseOut(cell,p){
        }

        function CallBackErrorHandler(exception) {
            alert(exception.Message + "\n" + exception.StackTrace + "\n" + exception.ExceptionType);
        }
        
         function TimeTableOnLoad()
         {
            
            _onDropDownChange();

         }
         
        function _onDropDownChange(){
            var semesterStartDate='<%=Profile.General.SemesterStartDate %>';
            var semesterEndDate='<%=Profile.General.SemesterEndDate %>';
            var wef = getWEF(semesterStartDate,semesterEndDate);
            if(document.getElementById('tblTimeTable')==null){AllOnChange();return;}
            if(wef=='01/01/1800')
            {
                document.getElementById('tblTimeTable').rows[document.getElementById('tblTimeTable').rows.length-1].cells[0].childNodes[0].rows[0].cells[1].childNodes[0].disabled=true;
            }
            else
            {
                document.getElementById('tblTimeTable').rows[document.getElementById('tblTimeTable').rows.length-1].cells[0].childNodes[0].rows[0].cells[1].childNodes[0].disabled='';
            }
            AllOnChange();
        }
        function AllOnChange(){
            if(document.getElementById('CBSTimeTable_hdnCourseId')!=null)
            {
              if(document.getElementById('CBSTimeTable_ddlSection')==null)
                _section=document.getElementById('CBSTimeTable_hdnSectionId').value;
              else
                _section=document.getElementById('CBSTimeTable_ddlSection').value;
                _courseId=document.getElementById('CBSTimeTable_hdnCourseId').value;
                _semId=document.getElementById('CBSTimeTable_hdnSemesterId').value;
                _branchId=document.getElementById('CBSTimeTable_hdnBranchId').value;
                var xmlHttp;
                if (window.XMLHttpRequest){
                    xmlHttp=new XMLHttpRequest();
                }else{
                    xmlHttp=new ActiveXObject("MicroSoft.XmlHttp");
                }
                xmlHttp.onreadystatechange=function(){
                    if(xmlHttp.readyState==4){
                        if(xmlHttp.status==200){
                            var childnodes=xmlHttp.responseXML.childNodes;
                            var retNodes=xmlHttp.responseXML;
                            var ret=retNodes.getElementsByTagName("string");
                            OnTimeTableChange(ret.item(0).textContent,context);
                        }
                    }
                }
                xmlHttp.open("POST","timetable.aspx/GetTimeTable",true);
                xmlHttp.setRequestHeader("Content-Type", "application/json; charset=utf-8");
                var context='content';
                _allowNew=!_allowNew?false:true;
                _allowEdit=!_allowEdit?false:true;
                xmlHttp.send("{'CourseId':"+_courseId+",'BranchId':"+_branchId+",'SemesterId':"+_semId+",'Section':"+_section+",'AllowNew':"+_allowNew+",'AllowEdit':"+_allowEdit+"}");
            }
        }
        function OnTimeTableChange(response,context){
            document.getElementById('divTable').innerHTML=response;
            document.getElementById('divSec').innerHTML='SemDetails: <em>'+_getComboText(document.getElementById('CBSTimeTable_ddlSem'))+','+_getComboText(document.getElementById('CBSTimeTable_ddlCourse'))+'-'+_getComboText(document.getElementById('CBSTimeTable_ddlBranch'))+'</em><br/>Sec :'+_getComboText(document.getElementById('CBSTimeTable_ddlSection'));
        }
    </script>

    <table width="98%" cellspacing="2" cellpadding="2" border="0" align="center">
        <tr class="subHead">
            <td>
                <table>
                    <uc2:CourseBranchSemester id="CBSTimeTable" runat="server" />
                </table>
            </td>
        </tr>
        <tr>
            <td>
                <table width="100%" cellspacing="5" cellpadding="5">
                    <tr>
                        <td><div id="divSec" class="style24"></div></td>
                    </tr>
                    <tr>
                        <td>
                            <asp:Label ID="lblError" runat="server"></asp:Label>
                        </td>
                    </tr>
                    <tr>
                        <td align="center">
                            <div id="divTable">
                            </div>
                        </td>
                    </tr>
                </table>
            </td>
        </tr>
    </table>
</asp:Content>
