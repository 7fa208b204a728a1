<%@ Page Title="Time Table (Lab)" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="timetable_lab.aspx.cs" Inherits="Academics_timetable_lab" %>

<%@ Register Src="~/CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="uc1" %>


<asp:Content ID="Content3" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script langauge="javascript" type="text/javascript">
        var _btnId;
        var _semId = '<%=Profile.UserPreferences.CourseSem.Semester%>';
        var _courseId = '<%=Profile.UserPreferences.CourseSem.CourseId%>';
        var _branchId = '<%=Profile.UserPreferences.CourseSem.Branch%>';
        var _sectId = '<%=Profile.UserPreferences.CourseSem.Section%>';
        var _batchId = '<%=Profile.UserPreferences.BatchNo%>';
        var bodyLoaded = false;
        var allowNew=true;
        var allowEdit=true;

        function _onDropdownChange(){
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
                        TimeTableResult_CallBack(ret.item(0).textContent,context);
                    }
                }
            }
            _getIds();                                    
            xmlHttp.open("POST","timetable_lab.aspx/ShowTimeTable",true);
            xmlHttp.setRequestHeader("Content-Type", "application/json; charset=utf-8");
            var context='content';
            xmlHttp.send("{'CourseId':"+_courseId+",'BranchId':"+_branchId+",'SemesterId':"+_semId+",'BatchId':"+document.getElementById('ddlBatch').value+",'SectionId':"+_sectId+",'AllowNew':"+allowNew+",'AllowEdit':"+allowEdit+"}");
        }
        
        function TimeTableResult_CallBack(response,context){
            document.getElementById('divTable').innerHTML=response;
            if(document.getElementById('tblShow')!=null) document.getElementById('tblShow').style.display='block';
            ResizeIFrame();
        }

        function _onBodyLoad(){
            _getIds();
            _fillBatches();
            bodyLoaded=true;
        }
        
        function _onEditClick(){
            document.getElementById('tblEdit').style.display='block';
            document.getElementById('tblShow').style.display='none';
            document.getElementById('spnEdit').style.display="none";
        }

        function _onCancelClick(){
            document.getElementById('tblEdit').style.display='none';
            document.getElementById('tblShow').style.display='block';
            document.getElementById('spnEdit').style.display="block";        
        }
        
        function _fillBatches(){
            if(document.getElementById('CourseBranchSemester1_hdnCourseId')==null){
                document.getElementById('hdnBatches').value="";                
            }else{
                _courseId=document.getElementById('CourseBranchSemester1_hdnCourseId').value;
                _semId=document.getElementById('CourseBranchSemester1_hdnSemesterId').value;
                _branchId=document.getElementById('CourseBranchSemester1_hdnBranchId').value;
                _sectId=document.getElementById('CourseBranchSemester1_hdnSectionId').value;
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
                            _BatchCallBack(ret.item(0).textContent,context);
                        }
                    }
                }
                xmlHttp.open("POST","timetable_lab.aspx/FillBatches",true);
                xmlHttp.setRequestHeader("Content-Type", "application/json; charset=utf-8");
                var context='batch';
                xmlHttp.send("{'CourseId':"+_courseId+",'BranchId':"+_branchId+",'SemesterId':"+_semId+",'SectionId':"+_sectId+"}");
            }
        }
        
        function _BatchCallBack(response,context){
            document.getElementById('divBatches').innerHTML=response;
            document.getElementById('divSec').innerHTML='Section : '+_getComboText(document.getElementById('CourseBranchSemester1_ddlSection'));
            _onDropdownChange();
        }
        
        function _onSaveClick(btn){
            _btnId=btn.id;
            var intializeCallback = function(response) {
                var result = eval("("+Ajax.Serialize(response)+")");
                if (result.error==null) {
                    LabTimeTableOk_CallBack(result.value,undefined);
                }else{
                    alert(result.error.Message+'\n'+result.error.source);
                }
            };
            _getIds();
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
                        LabTimeTableOk_CallBack(ret.item(0).textContent,context);
                    }
                }
            }
            var semesterStartDate='<%=Profile.General.SemesterStartDate %>';
            var semesterEndDate='<%=Profile.General.SemesterEndDate %>';
            var wef = getWEF(semesterStartDate,semesterEndDate);
            if(wef=='01/01/1800'){alert('Cannot save timetable outside the semester duration.\nPlease contact college admin for more details.');return;}
            xmlHttp.open("POST","timetable_lab.aspx/SaveTimeTable",true);
            xmlHttp.setRequestHeader("Content-Type", "application/json; charset=utf-8");
            var context='save';
            xmlHttp.send("{'SerialNo':"+document.getElementById('spnSerialNo').innerHTML+",'CourseId':"+_courseId+",'BranchId':"+_branchId+",'SemesterId':"+_semId+",'timetableSubjects':"+'"'+table_to_arrays('tblEdit')+' "'+",'BatchId':"+parseInt(document.getElementById('ddlBatch').value)+",'Section':"+_sectId+",'wef':"+"'"+wef+"'" +"}");
        }
        
        function LabTimeTableOk_CallBack(response,context){
            var result = eval("("+ response +")");
            var sHTML=result.split("@");
            if(context=='removespl')
            {
                alert(sHTML[0]);
            }
            document.getElementById('tblShow').innerHTML = sHTML[0];
            document.getElementById('tblEdit').style.display='none';
            document.getElementById('tblShow').style.display='block';
            document.getElementById('spnEdit').style.display="block";
        }
        
        function _onSubjectChange(ddl){
            var semesterStartDate='<%=Profile.General.SemesterStartDate %>';
            var semesterEndDate='<%=Profile.General.SemesterEndDate %>';
            var wef = getWEF(semesterStartDate,semesterEndDate);
            if(wef=='01/01/1800')
            {
                ddl.value="-Select-";
                alert('Cannot save timetable outside the semester duration.\nPlease contact college admin for more details.');
                return;
            }
            _btnId=ddl.id;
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
                        LabTimeTableOk_CallBack(ret.item(0).textContent,context);
                    }
                }
            }
            _getIds();
            xmlHttp.open("POST","timetable_lab.aspx/SaveTimeTable",true);
            xmlHttp.setRequestHeader("Content-Type", "application/json; charset=utf-8");
            var context=ddl.value=='-Select-'?'remove':'save';
            xmlHttp.send("{'SerialNo':"+document.getElementById('spnSerialNo').innerHTML+",'CourseId':"+_courseId+",'BranchId':"+_branchId+",'SemesterId':"+_semId+",'timetableSubjects':"+'"'+table_to_arrays('tblEdit')+' "'+",'BatchId':"+parseInt(document.getElementById('ddlBatch').value)+",'Section':"+_sectId+",'wef':'"+wef+"'}");
        }
        
        function _getIds(){
            _semId=document.getElementById('CourseBranchSemester1_hdnSemesterId').value;
            _courseId=document.getElementById('CourseBranchSemester1_hdnCourseId').value;
            _branchId=document.getElementById('CourseBranchSemester1_hdnBranchId').value;
            _sectId=document.getElementById('CourseBranchSemester1_hdnSectionId').value;
        }

        
        function table_to_arrays(tableId){
	        var result="";
	        var trCount=document.getElementById(tableId).getElementsByTagName("TR").length;
	        //loop for each row, escaping header and footer rows
	        for (j=1; j<trCount-1; j++){
	            var tdCount=document.getElementById(tableId).getElementsByTagName("TR").item(j).getElementsByTagName("TD").length;
	            //loop for each cell escaping datetime cell
	            for (k=1; k<tdCount;k++){
	                var ddl=document.getElementById(tableId).getElementsByTagName("TR").item(j).getElementsByTagName("TD").item(k).getElementsByTagName("select")[0];
	                if(ddl.options[ddl.selectedIndex].text=="-Theory-")
	                    result+="-Theory-~";
	                else if(ddl.options[ddl.selectedIndex].text=="-Elective-")
	                    result+="-Elective-~";
	                else
                        result+=ddl.options[ddl.selectedIndex].value+"~";
	            }
	            result+="|";
	        }
	        return result;
        }
    </script>
    <table width="100%" align="center">
        <tr>
            <td>
                <uc1:CourseBranchSemester ID="CourseBranchSemester1" GroupName="TimeTable" runat="server" />
            </td>
        </tr>
        <tr>
            <td>
                <div id="divSec" class="subMainHead">
                </div>
            </td>
        </tr>
        <tr>
            <td>
                <table width="100%">
                    <tr>
                        <td class="style24">
                            Select batch:
                            <div id="divBatches">
                                <select id="ddlBatch" onchange='_onDropdownChange()'>
                                    <option value="1">
                                        Batch 1</option>
                                </select>
                            </div>
                        </td>
                    </tr>
                </table>
            </td>
        </tr>
        <tr>
            <td>
                <div id="divTable">
                </div>
                <input type="hidden" id="hdnBatches" />
            </td>
        </tr>
    </table>
</asp:Content>
