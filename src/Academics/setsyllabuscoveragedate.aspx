<%@ page language="C#" masterpagefile="~/CAPMaster.master" autoeventwireup="true" inherits="Academics_setsyllabuscoveragedate" title="" %>

<asp:content id="Content1"  contentplaceholderid="CapPlaceHolder" runat="Server">
<script type="text/javascript">
    // The courses (the one in the query string's courseid chosen) and the chosen course's semesters.
    $(document).ready(function () {
        $.ajax({ url: 'getAjaxdata.aspx?funName=getcourses', async: false, dataType: 'text', success: function (data) { $('#ddlcourses').html(data); } });
        var course = /[?&]courseid=(\d+)/.exec(location.search);
        if (course != null) $('#ddlcourses').val(course[1]);
        fillSemesters();
    });

    function fillSemesters() {
        $('#hdncourseid').val($('#ddlcourses').val());
        $('#tdbranches').html('');
        $.ajax({ url: 'getAjaxdata.aspx?funName=getsemesters&courseid=' + $('#hdncourseid').val(), async: false, dataType: 'text',
            success: function (data) { $('#ddlsemester').html(data); } });
    }

    function onCourseChange() {
        fillSemesters();
        getData('getAjaxdata.aspx?funName=showcoveragedate&courseid=' + $('#hdncourseid').val() + '&setfor=' + _setfor, function (data) {
            $('#divdates').html(data);
            $('#tbldates tr:last td').css('border', 'none');
        });
    }
</script>
<script language="javascript" type="text/javascript">
    var _setfor = '';
    $(document).ready(function() {
        _setfor = $("#<%=tdhead.ClientID %>").closest("td").attr("title");     
     url="getAjaxdata.aspx?funName=showcoveragedate&courseid=" + $("#hdncourseid").val()+"&setfor="+_setfor;
     getData(url,function(data)
     {
	    if(data!="")
	       $("#divdates").html(data);
            $("#tbldates tr:last td").css("border","none");
     });
    
     
     $("#txtdate").datepicker({dateFormat: 'dd/mm/yy',changeMonth:true,changeYear:true});
     $("#txtdate").datepicker("option", "monthNamesShort", ['Jan', 'Feb', 'Mar', 'Apr', 'May', 'Jun','Jul', 'Aug', 'Sep', 'Oct', 'Nov', 'Dec']);
     
     $("#btncancel").click(function()
     { 
     parent.CloseModalPopUp('dv',-1);
     });
   });
   
   function onSemesterClick()
   {
    var ddlsem = $("#ddlsemester").find('option:selected');
     var coldata='<select id="ddlcbranch" style="width:180px;"><option value="0" selected="selected">-- All Branches --</option>',sems = $(ddlsem).val().split(',');;
     $(ddlsem).attr("selected","selected");     
    if(sems.length==1)
    {     
      url="getAjaxdata.aspx?funName=getbranches&courseid="+$("#hdncourseid").val()+"&semesterid="+$(ddlsem).val()+"&setfor="+_setfor;
      getData(url,function(data)
      {
         $("#tdbranches").html((data!="")?$(coldata+data+'</select>'):coldata+'</select>');
      });
    }
    else
    {
       $("#tdbranches").html(coldata+'</select>'); 
    }
   }
   
   function onSetEntry()
   {
    if($.trim($("#txtdate").val())=="")
    {
      alert("Select Date");$("#txtdate").focus();
      return false;
    }
    
    var semid=$("#ddlsemester").val();
    var branchid=$("#ddlcbranch").val();
    if(semid=="0")
    {
     alert("'Select Semester'");$("#ddlsemester").focus();
     return false;
    }
    
    if(branchid==null){branchid="0";}
    
     var parameters = "{'courseid':'" + $("#hdncourseid").val() +"','arrsemid':[" + semid +"],'arrbranchid':["+branchid +"],'date':'"+ $("#txtdate").val()+"','setfor':'" + _setfor +"'}";
    
    DocReady();
    CallAjax(parameters,function(data)
    {
     DocLoaded();     
     if(data!="")
     {
        alert(data);
        var url="getAjaxdata.aspx?funName=showcoveragedate&courseid=" + $("#hdncourseid").val()+"&setfor="+_setfor;
        getData(url,function(data)
        {
	       if(data!="")
	          $("#divdates").html(data);
	        else
	           $("#divdates").html("");
	        $("#tbldates tr:last td").css("border","none");
        }); 
     }
     else
     {
       alert("error");
     }
     
    },"Academics/setsyllabuscoveragedate.aspx/SetCoverageDate");
   }
   
   function onDeleteSyllabusCoverageDate(semesterid,branchid)
   {
    if(confirm("Do you want to delete this covergae date ?"))
    {
     var parameters = "{'courseid':'" + $("#hdncourseid").val() +"','semesterid':" + semesterid +",'branchid':"+branchid +",'setfor':'"+ _setfor +"'}";
     DocReady();
     CallAjax(parameters,function(data)
     {
        DocLoaded();     
	    if(data!="")
	    {
	      alert(data);
	      var url="getAjaxdata.aspx?funName=showcoveragedate&courseid=" + $("#hdncourseid").val()+"&setfor="+_setfor;
	        getData(url,function(data)
	        {
		       if(data!="")
		          $("#divdates").html(data);
		        else
		           $("#divdates").html("");
		     });
	    }
     },"Academics/setsyllabuscoveragedate.aspx/DeleteCoverageDate");
    }
   }
 </script>
    <table width="100%" cellpadding="1" cellspacing="0">
        <tr>
            <td class="MainHead" id="tdhead" runat="server" align="left" colspan="2">
                
            </td>
        </tr>   
        <tr>
         <td align="right">
            Course:
         </td>
         <td align="left">
            <select id="ddlcourses" style="width:180px;" onchange="onCourseChange()"></select><input type="hidden" id="hdncourseid" />         
         </td>
         </tr>
        <tr>
         <td align="right">
            Semester:
         </td>
         <td align="left">
            <select id="ddlsemester" style="width:180px;" onchange="onSemesterClick()"></select>         
         </td>
         </tr>
         <tr>
         <td align="right">
            Branch:
         </td>
         <td align="left" id="tdbranches">
            
         </td>
         </tr>
         <tr>
         <td align="right">
            Date:
         </td>
         <td align="left">
          <input type="text" id="txtdate" class="txtbox" style="width:174px;" maxlength="10" />  
         </td>
         </tr>
        <tr>
        <td></td>
        <td align="left"><input type="button" value="Set" id="btnset" onclick="onSetEntry()" class="styleSubmitButton"/>&nbsp;&nbsp;&nbsp;<input type="button" id="btncancel" value="Close" class="styleSubmitButton"/></td>
        </tr>
        <tr>
        <td></td>
        <td align="left"><div id="divdates" style="height:300px; width:370px; overflow:auto;"></div></td>
        </tr>
     </table>
</asp:content>
