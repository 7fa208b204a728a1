<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="SubjectsAssigning.aspx.cs" Inherits="SubjectsAssigning"
    Title="Untitled Page" %>
<%@ Register src="../CourseBranchSemester.ascx" tagname="CourseBranchSemester" tagprefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<link href="../StyleSheet.css" type="text/css" rel="Stylesheet" />
    <script type="text/javascript">
       function OnChangeDropDowns()
        {
            var crId=document.getElementById('<%=ctlFacultyAssigning.ddlCourseId.ClientID%>');
            if(crId.options[crId.options.selectedIndex].value == -1)
                return false;
            var semId=document.getElementById('<%=ctlFacultyAssigning.ddlSemesterId.ClientID%>');
            if(semId.options[semId.options.selectedIndex].value == -1)
                return false;
            var brnId=document.getElementById('<%=ctlFacultyAssigning.ddlBranchId.ClientID%>');
            if(brnId.options[brnId.options.selectedIndex].value == -1)
                return false;
            var sectionid=document.getElementById('<%=ctlFacultyAssigning.ddlSection.ClientID%>');
            if(sectionid.options[sectionid.options.selectedIndex].value == '-1')
                return false;
            document.getElementById('progress').style.display="block";
            document.getElementById('transparentLayer').style.display="block";
            var result = SubjectsAssigning.FillSubjects(parseInt(crId.options[crId.options.selectedIndex].value), parseInt(brnId.options[brnId.options.selectedIndex].value), parseInt(semId.options[semId.options.selectedIndex].value), parseInt(sectionid.options[sectionid.options.selectedIndex].value), document.getElementById('hfoAllowNew').value == 'true', document.getElementById('hfoAllowEdit').value == 'true');
            document.getElementById("tdDepartments").innerHTML = '<div id="divNew" style="display:none">' + result.value.replace('~', '</div><div id="divDisplay">') + '</div>';
            document.getElementById('table').rows[0].cells[0].innerHTML = SubjectsAssigning.GetAssignedFaculty(parseInt(crId.value), parseInt(brnId.value), parseInt(semId.value), parseInt(sectionid.value)).value;
            document.getElementById('progress').style.display="none";
            document.getElementById('transparentLayer').style.display="none";
        }   
    
        function GetEmployees(ddlDepartmentId)
        {
            var crId=document.getElementById('<%=ctlFacultyAssigning.ddlCourseId.ClientID%>');
            if(crId.options[crId.options.selectedIndex].value == -1)
                return false;
            var semId=document.getElementById('<%=ctlFacultyAssigning.ddlSemesterId.ClientID%>');
            if(semId.options[semId.options.selectedIndex].value == -1)
                return false;
            var brnId=document.getElementById('<%=ctlFacultyAssigning.ddlBranchId.ClientID%>');
            if(brnId.options[brnId.options.selectedIndex].value == -1)
                return false;
            var sectionid=document.getElementById('<%=ctlFacultyAssigning.ddlSection.ClientID%>');
            if(sectionid.options[sectionid.options.selectedIndex].value == '-1')
                return false;
            document.getElementById('progress').style.display="block";
            document.getElementById('transparentLayer').style.display="block";
            var ddlEmployeeId=document.getElementById("ddlFaculty" + ddlDepartmentId.id.replace('ddlDepartment',''));
            ddlEmployeeId.length = 1;
            var result = SubjectsAssigning.FillEmployees(parseInt(crId.options[crId.options.selectedIndex].value), parseInt(brnId.options[brnId.options.selectedIndex].value), parseInt(semId.options[semId.options.selectedIndex].value),sectionid.value,ddlDepartmentId.value);
            ddlEmployeeId.innerHTML = result.value;
            document.getElementById('progress').style.display="none";
            document.getElementById('transparentLayer').style.display="none";
        }
        
        function SaveDetails(v)
        {
            var _savSts=(v=="Save");
            if(v=="Save")
            {
                if(confirm("You can't edit once you hit 'Save'"))
                {
                 _savSts=false;
                }
            }
            
             if(_savSts==false)
            {
                var isvalid=true;
                var crId=document.getElementById('<%=ctlFacultyAssigning.ddlCourseId.ClientID%>');
                var semId=document.getElementById('<%=ctlFacultyAssigning.ddlSemesterId.ClientID%>');
                var brnId=document.getElementById('<%=ctlFacultyAssigning.ddlBranchId.ClientID%>');
                var courseId=parseInt(crId.options[crId.options.selectedIndex].value);
                var semesterId=parseInt(semId.options[semId.options.selectedIndex].value);
                var branchId=parseInt(brnId.options[brnId.options.selectedIndex].value);
                var sectionid=document.getElementById('<%=ctlFacultyAssigning.ddlSection.ClientID%>');
                var table = document.getElementById('tblSubjects');
                var SubjectIds="", EmployeeIds="", Sessions="",Subjects="";
                var rowCount = table.rows.length;
                for(var i=1; i<rowCount; i++) {
                    var row = table.rows[i];
                    var dept=document.getElementById('ddlDepartment' + i).options[document.getElementById('ddlDepartment' + i).options.selectedIndex].value;
                    if(dept != -1)
                    {
                        if(row.cells[7].innerHTML!="L")
                        {
                            var emp=document.getElementById('ddlFaculty' + i).options[document.getElementById('ddlFaculty' + i).options.selectedIndex].value;
                            if(emp==-1)
                            {
                                isvalid=false;
                                break;
                            }
                        }
                        else
                        {
                           emp=-1;
                        }
                        
                        if(SubjectIds == "")
                        {
                            SubjectIds=row.cells[0].innerHTML;
                            EmployeeIds = emp;
                            Sessions = row.cells[5].innerHTML;
                            Subjects= row.cells[6].innerHTML;
                        }
                        else
                        {
                            SubjectIds += '|' + row.cells[0].innerHTML;
                            EmployeeIds += '|' + emp;
                            Sessions += '|' + row.cells[5].innerHTML;
                            Subjects += '|' + row.cells[6].innerHTML;
                        }
                    }
                }
                if(isvalid==false)
                {
                    alert("Please select faculty");
                    return false;
                }
                document.getElementById('progress').style.display="block";
                document.getElementById('transparentLayer').style.display="block";
                var _radvalues="";
                var _checkinputs=document.getElementsByTagName('input');
                for(var jj=0;jj<_checkinputs.length;jj++)
                {
                    if(_checkinputs[jj].type=='checkbox')
                    {
                        _radvalues=_radvalues+"|"+_checkinputs[jj].checked;
                    }
                    
                }
                
                var result = SubjectsAssigning.SaveData(SubjectIds, EmployeeIds,sectionid.options[sectionid.options.selectedIndex].value, Sessions,courseId,branchId,semesterId,_radvalues);
                if(result.value != "")
                {
                    alert(result.value);
                    document.getElementById('progress').style.display="none";
                    document.getElementById('transparentLayer').style.display="none";
                    return false;
                }
                if(v=="Save")
                {
                        var result1 = SubjectsAssigning.GenerateTimeTable(courseId, semesterId, branchId, sectionid.value, Subjects, EmployeeIds);
                        if(result1.value != "") alert(result1.value);
                        alert("Assigned Faculty to Subjects");
                }
                else
                {
                    var result1 = SubjectsAssigning.UpdateTimeTable(courseId, branchId, semesterId, sectionid.options[sectionid.options.selectedIndex].value, Subjects, EmployeeIds);
                    alert("Updated Subjects Based on Faculty");
                }
                OnChangeDropDowns();
                document.getElementById('progress').style.display="none";
                document.getElementById('transparentLayer').style.display="none";
            }
        }
        
        var rowClicked;
        function showFaculty(rowIndex,subjectId,subjecttype)
        {
            rowClicked=rowIndex;
            document.getElementById('divfaculty').style.display="block";
            document.getElementById('transparentLayer').style.display="block";
            document.getElementById('progress').style.display="block";
            var hfsub=document.getElementById('hfSubjectId');
            hfsub.value=subjectId;
            hfsub=document.getElementById('hfotype');
            hfsub.value=subjecttype;
            var result=SubjectsAssigning.FillFaculty();
            document.getElementById('divfaculty').innerHTML=result.value;
            $(function()
            {
            $('#divaccordian')
            .accordion({ collapsible: true,active:false});
            });
            document.getElementById('progress').style.display="none";
        }
        
        function onDeleteClick(rIndex,SubjectId,EmployeeId)
        {
            if(!confirm("Do you want to delete the faculty"))
            {
                return false;
            }
            document.getElementById('progress').style.display="block";
            var crId=document.getElementById('<%=ctlFacultyAssigning.ddlCourseId.ClientID%>');
            var semId=document.getElementById('<%=ctlFacultyAssigning.ddlSemesterId.ClientID%>');
            var brnId=document.getElementById('<%=ctlFacultyAssigning.ddlBranchId.ClientID%>');
            var sectionid=document.getElementById('<%=ctlFacultyAssigning.ddlSection.ClientID%>');
            var result=SubjectsAssigning.DeleteAssignedEmployee(SubjectId,EmployeeId,sectionid.options[sectionid.options.selectedIndex].value);
            if(result.value!="")
            {
                alert(result.value);
                document.getElementById('progress').style.display="none";
                document.getElementById('transparentLayer').style.display="none";
                return false;
            }
            var rowcount=document.getElementById('tbl_' + SubjectId).rows;
            document.getElementById('tbl_' + SubjectId).deleteRow(document.querySelector('#tbl_' + SubjectId + ' tr[name="' + EmployeeId + '"]').rowIndex);
            if(rowcount.length==1)
            {
                rowcount[0].cells[0].innerHTML='Not Assigned';
            }
            document.getElementById('progress').style.display="none";
            alert("Faculty Deleted");
            document.getElementById('transparentLayer').style.display="none";
        }
        
        function OnAssignNewClick()
        {
            document.getElementById('divDisplay').style.display="none";
            document.getElementById('divNew').style.display="block";
        }
        
        function OnAssignEditClick()
        {
            document.getElementById('divNew').style.display="block";
            document.getElementById('divDisplay').style.display="none";
        }
        
        function OnAssignCancelClick()
        {
            if(document.getElementById("tblDisplay"))
            {
                document.getElementById('divDisplay').style.display="block";
            }
            else
            {
                document.getElementById('divDisplay').style.display="none";
            }
            document.getElementById('divNew').style.display="none";
        }
        
        function onCancelClick()
        {
            document.getElementById('divfaculty').style.display="none";
            document.getElementById('divfaculty').innerHTML='';
        }
        
        function onFacultySelect(ccheck)
        {
            var chkBox=document.getElementsByTagName("input");
            var i=0;
            for(i=0;i<chkBox.length; i++)
            {
                if(ccheck != chkBox[i])
                    chkBox[i].checked=false;
            }
        }
        
        function onSubmitClick()
        {
            document.getElementById('progress').style.display="block";
            var tbl=document.getElementById('tbl_' + document.getElementById('hfSubjectId').value);
            if(tbl.rows.length==1)
            {
                tbl.rows[0].cells[0].innerHTML='';
            }
            var tbl1=document.getElementById('tbl_' + document.getElementById('hfSubjectId').value);
            var chkFaculty=document.getElementById('divfaculty').getElementsByClassName("dummy");
            var i=0;
            for(i=0;i<chkFaculty.length; i++)
            {
                if(chkFaculty[i].checked == true)
                {
                    var tds=chkFaculty[i].parentNode.parentNode.getElementsByTagName("td");
                    var empid=chkFaculty[i].name;
                    for(j=0;j<tbl1.rows.length;j++)
                    {
                        if(tbl1.rows[j].getAttribute('name')==chkFaculty[i].name)
                        {
                            alert("Already Exists " + tds[1].innerHTML);
                            document.getElementById('progress').style.display="none";
                            return false;
                        }
                    }
                }
            }
            for(i=0;i<chkFaculty.length; i++)
            {
                if(chkFaculty[i].checked == true)
                {
                    var tds=chkFaculty[i].parentNode.parentNode.getElementsByTagName("td");
                    var attendpermission=tds[3].getElementsByTagName("input")[0].checked;
                    if(attendpermission==false){attendpermission=0}else{attendpermission=1}
                    var trow=document.createElement('tr');
                    trow.setAttribute('title',tds[1].title);
                    trow.setAttribute('name',chkFaculty[i].name);
                    var tcell1=document.createElement('td');
                    tcell1.setAttribute('name',attendpermission);
                    tcell1.innerHTML=tds[1].innerHTML;
                    var tcell2=document.createElement('td');
                    tcell2.innerHTML=tds[0].title + tds[2].innerHTML;
                    var tcell3=document.createElement('td');
                    trow.appendChild(tcell1);
                    trow.appendChild(tcell2);
                    trow.appendChild(tcell3);
                    tbl.appendChild(trow);
                }
            }
            document.getElementById('progress').style.display="none";
            document.getElementById('divfaculty').style.display="none";
            document.getElementById('transparentLayer').style.display="none";
            document.getElementById('divfaculty').innerHTML='';
        }
        
        function onSaveClick()
        {
            var _ss=confirm("You can't edit once you hit 'Save'");
             if(_ss==false)
            { 
                return;
            }
            var crId=document.getElementById('<%=ctlFacultyAssigning.ddlCourseId.ClientID%>');
            var semId=document.getElementById('<%=ctlFacultyAssigning.ddlSemesterId.ClientID%>');
            var brnId=document.getElementById('<%=ctlFacultyAssigning.ddlBranchId.ClientID%>');
            var sectionid=document.getElementById('<%=ctlFacultyAssigning.ddlSection.ClientID%>');
            var tbls=document.querySelector('#table #tblSubjects').getElementsByTagName("table");
            var j=0;
            var _emsg="";
            for(j=0;j<tbls.length;j++)
            {
                var tbl=tbls[j];
                var SubjectIds="",EmployeeIds="",Sessions="",Subjects="",chkempids="",_perms="";
                for(var i=1; i<tbl.rows.length; i++) 
                {
                    var row = tbl.rows[i];
                    if(SubjectIds == "")
                    {
                        SubjectIds=tbl.getAttribute('id').replace('tbl_','');
                        EmployeeIds = row.getAttribute('name');
                        
                    }
                    else
                    {
                        EmployeeIds += '|' + row.getAttribute('name');
                    }
                    _perms += "|" + (row.cells[0].getAttribute('name')=='1' || row.cells[0].getAttribute('name')=='True');
                    if(row.cells[0].getAttribute('name')=='1')
                    {
                        if(chkempids=="")
                            chkempids=row.getAttribute('name');
                        else
                            chkempids=chkempids + "|" + row.getAttribute('name');
                    }
                }
                
                if(EmployeeIds.split('|').length !=  2)
                {
                    if(chkempids.split('|').length != 1)
                    {
                        _emsg=_emsg+"Please select atleast one attendance permission faculty for the subject :"+ tbl.parentNode.parentNode.cells[1].innerHTML + ".\n";
                    }
                }
                var crId=document.getElementById('<%=ctlFacultyAssigning.ddlCourseId.ClientID%>');
                var semId=document.getElementById('<%=ctlFacultyAssigning.ddlSemesterId.ClientID%>');
                var brnId=document.getElementById('<%=ctlFacultyAssigning.ddlBranchId.ClientID%>');
                var sectionid=document.getElementById('<%=ctlFacultyAssigning.ddlSection.ClientID%>');
                document.getElementById('progress').style.display="block";
                document.getElementById('progress').style.display="block";
                    var _radvalues="";
                    var _checkinputs=document.getElementsByTagName('input');
                    for(var jj=0;jj<_checkinputs.length;jj++)
                    {
                        if(_checkinputs[jj].type=='checkbox')
                        {
                            _radvalues=_radvalues+"|"+_checkinputs[jj].checked;
                        }
                    }
                    
                    var result = SubjectsAssigning.SaveData(SubjectIds, EmployeeIds,sectionid.options[sectionid.options.selectedIndex].value, Sessions, crId.options[crId.options.selectedIndex].value, brnId.options[brnId.options.selectedIndex].value, semId.options[semId.options.selectedIndex].value,_perms);
                    if(result.value != "")
                    {
                        alert(result.value);
                        document.getElementById('progress').style.display="none";
                        return false;
                    }
                document.getElementById('transparentLayer').style.display="block";
                document.getElementById('hfSubjectId').value=tbl.id.replace('tbl_','');
            var result1 = SubjectsAssigning.UpdateTimeTable(parseInt(crId.options[crId.options.selectedIndex].value),parseInt(brnId.options[brnId.options.selectedIndex].value), parseInt(semId.options[semId.options.selectedIndex].value), sectionid.options[sectionid.options.selectedIndex].value, document.getElementById('hfSubjectId').value, EmployeeIds);
            }
            
              alert("Assigned Faculty to Subjects");   
            if(_emsg!="")
            {
                alert(_emsg);
            }
            OnChangeDropDowns();
            document.getElementById('progress').style.display="none";
            document.getElementById('transparentLayer').style.display="none";
        }
    
   </script>
   <table cellpadding="0" cellspacing="0" width="100%" border="0">
                    <tr>
                        <td width="100%">
                            <uc1:CourseBranchSemester ID="ctlFacultyAssigning" runat="server" />
                        </td>
                    </tr>
    
                    <tr>
                    <td id="tdDepartments">
                    &nbsp;
                    </td>
                    </tr>
    </table>
    
    <table id="table"  cellpadding="1" cellspacing="1" width="100%">
        <tr>
            <td width="98%" align="center">
            </td>
        </tr>
        <tr>
        <td>
        </td>
        </tr>
    </table>
    <div style="width:100%;display:none"id="divfaculty" class="gvStyle">
    </div>
    <input type="hidden" id="hfSubjectId" value="" />
    <input type="hidden" id="hfotype" value="" />
    <input type="hidden" id="hfoAllowNew" value="true" />
    <input type="hidden" id="hfoAllowEdit" value="true" />
    <div id="progress" style="display:none" class="style24">Please wait...</div>
    <div id="transparentLayer" style="display:none"></div>
</asp:Content>
