<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="subjectimmarks.aspx.cs" Inherits="Academics_subjectimmarks" Title="Untitled Page" %>

<%@ Register Src="~/CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">

    <script src="../Scripts/jquery-1.10.2.js" type="text/javascript"></script>

    <script type="text/javascript">
        function fillExams() {
            if (!ValidateElementsExcludingExam()) {
                return;
            }
            Academics_subjectimmarks.FillExams(getCourseId(), getSemesterId(), OnFillExamsComplete);
        }

        function OnFillExamsComplete(result) {
            document.getElementById("divMarks").innerHTML = result.value;

            if (getBranchId() == '-1' || getSemesterId() == '-1') {
            }
            else if ($('#ddlExam').val() == '0') {
            }
            else {
                $('#btnSubmit').click();
            }

            
        }

        function onSubmitClick() {
            $('#divLoading').show();
            Academics_subjectimmarks.ShowInternalMarks(getCourseId(), getBranchId(), getSemesterId(), getSectionId(), $('#ddlExam').find('option:selected').val(), true, true, true, OnShowMarksComplete);
        }

        function OnShowMarksComplete(result) {
            $('#divLoading').hide();
            if (result.value == "SE") {
                window.location = '../Default.aspx';
                return;
            }
            $("#divInternalMarks").html(result.value);
            ResizeIFrame();
        }

        function onSaveClick() {
            if (!ValidateAll()) {
                return;
            }

            var totalRows = document.getElementById("tblMarks").querySelector("#studchkbox");
            var count = parseInt(totalRows.value);
            var studentIds = new Array(count);
            var markss = new Array(count);


            var y = 1;
            while (y <= count) {
                studentIds[y - 1] = "";
                markss[y - 1] = "";
                y += 1;
            } ;

            var p = 2;
            while (p <= count + 1) {
                studentIds[p - 2] = document.getElementById("tblMarks").rows[p].cells[0].getAttribute('name');
                markss[p - 2] = $.trim($(document.getElementById("tblMarks").rows[p]).find('input').val());
                p = p + 1;
            }


            var rollNos = new Array(count);

            var x = 1;
            while (x <= count) {
                rollNos[x - 1] = "";
                x += 1;
            } ;
            var t = 1;
            while (t <= count) {
                rollNos[t - 1] = studentIds[t - 1];
                t += 1;
            } ;

            var tableName = document.getElementById("tblMarks").getAttribute("name");

            var titleID = document.getElementById("tblMarks").rows[0].cells[0].getAttribute('name');
            var examID = $('#ddlExam').find('option:selected').val();
            if (confirm("Are you sure you want to save/update the marks?"))
                {
                $('#divLoading').show();
                Academics_subjectimmarks.SaveMarks(tableName, examID, [titleID], rollNos, markss, OnSaveSubjectMarksCompleted);
            }

        }

        function OnSaveSubjectMarksCompleted(result) {
            $('#divLoading').hide();
            if (result.value == "SE") {
                window.location = '../Default.aspx';
                return;
            }
            alert(result.value);
            onSubmitClick();
        }

        // The course and semester are chosen (the exams are theirs).
        function ValidateElementsExcludingExam() {
            if (getCourseId() == '-1' || getSemesterId() == '-1') {
                $('#divMarks').html('');
                $('#divInternalMarks').html('');
                ResizeIFrame();
                return false;
            }
            return true;
        }

        // Every mark is empty, 'A' (absent) or a number from 0 to the maximum.
        function ValidateAll() {
            var max = parseFloat($('#spnMaxMarks').text());
            var ok = true;
            $('#tblMarks input:text').each(function () {
                var mark = $.trim(this.value);
                if (ok && mark != '' && mark.toUpperCase() != 'A' && !(/^\d+(\.\d+)?$/.test(mark) && parseFloat(mark) <= max)) {
                    alert("Enter marks from 0 to " + max + " or 'A' for absent");
                    this.focus();
                    ok = false;
                }
            });
            return ok;
        }

        function marksCalculation(wraper, inCount, subCount, l, totalMark) {
            var a, b, c;

            if (wraper == 0) {
                if (inCount == 1) {
                    b = $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark])[0]).text();
                    c = (b / 2);
                    if (c > subCount[wraper]) c = subCount[wraper];


                    var strNumber = $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 1])[0]).text();



                    var Alphabet = strNumber.replace(/[^a-zA-Z]/gi, '');
                    if (parseInt(strNumber) == strNumber && Alphabet.length == 0) {


                        if ($.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 1])[0]).text() > c) {
                            $(document.getElementById("tblMarks").rows[l].cells[totalMark + 1])[0].select();
                            alert('Marks should be less then ' + c + ' you have entered a value ' + $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 1])[0]).text() + ' which is higher then ' + c);
                            document.getElementById("tblMarks").rows[l].cells[totalMark + 1].visited = true;
                            throw new Error('Marks should be less then ' + c + ' you have entered a value ' + $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 1])[0]).text() + ' which is higher then ' + c);

                        }

                        b = a + "," + b;
                        return b;

                    }
                    else {
                        throw new Error("Invalid Mark" + $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark])[0]).text());
                    }


                }

                else {
                    throw new Error("Invalid Mark" + $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark])[0]).text());
                }


            }


            if (wraper == 1) {
                if (inCount == 1) {
                    b = $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark])[0]).text();
                    c = (b / 2);
                    if (c > subCount[wraper]) c = subCount[wraper];

                    var strNumber = $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 1])[0]).text();

                    var Alphabet = strNumber.replace(/[^a-zA-Z]/gi, '');
                    if (parseInt(strNumber) == strNumber && Alphabet.length == 0) {

                        if ($.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 1])[0]).text() > c) {
                            $(document.getElementById("tblMarks").rows[l].cells[totalMark + 1])[0].select();
                            alert('Marks should be less then ' + c + ' you have entered a value ' + $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 1])[0]).text() + ' which is higher then ' + c);
                            document.getElementById("tblMarks").rows[l].cells[totalMark + 1].visited = true;
                            throw new Error('Marks should be less then ' + c + ' you have entered a value ' + $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 1])[0]).text() + ' which is higher then ' + c);
                        }
                        b = a + "," + b;
                        return b;

                    }
                    else {
                        throw new Error("Invalid Mark");
                    }

                }
                else
                    if (inCount == 2) {

                    b = $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 2])[0]).text();
                    c = (b / 2);
                    if (c > subCount[wraper]) c = subCount[wraper];


                    var strNumber = $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 3])[0]).text();

                    var Alphabet = strNumber.replace(/[^a-zA-Z]/gi, '');
                    if (parseInt(strNumber) == strNumber && Alphabet.length == 0) {
                        if ($.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 3])[0]).text() > c) {
                            $(document.getElementById("tblMarks").rows[l].cells[totalMark + 3])[0].select();
                            alert('Marks should be less then ' + c + ' you have entered a value ' + $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 3])[0]).text() + ' which is higher then ' + c);
                            document.getElementById("tblMarks").rows[l].cells[totalMark + 3].visited = true;
                            throw new Error('Marks should be less then ' + c + ' you have entered a value ' + $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 3])[0]).text() + ' which is higher then ' + c);
                        }

                        b = a + "," + b;
                        return b;

                    }
                    else {
                        throw new Error("Invalid Mark" + $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 2])[0]).text());
                    }


                } else {
                    throw new Error("Invalid Mark" + $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 2])[0]).text());
                }


            }

            if (wraper == 2) {
                if (inCount == 1) {
                    b = $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark])[0]).text();
                    c = (b / 2);
                    if (c > subCount[wraper]) c = subCount[wraper];

                    var strNumber = $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 1])[0]).text();

                    var Alphabet = strNumber.replace(/[^a-zA-Z]/gi, '');
                    if (parseInt(strNumber) == strNumber && Alphabet.length == 0) {
                        if ($.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 1])[0]).text() > c) {
                            $(document.getElementById("tblMarks").rows[l].cells[totalMark + 1])[0].select();
                            alert('Marks should be less then ' + c + ' you have entered a value ' + $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 1])[0]).text() + ' which is higher then ' + c);
                            document.getElementById("tblMarks").rows[l].cells[totalMark + 1].visited = true;
                            throw new Error('Marks should be less then ' + c + ' you have entered a value ' + $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 1])[0]).text() + ' which is higher then ' + c);
                        }

                        b = a + "," + b;
                        return b;

                    }
                    else {
                        throw new Error("Invalid Mark" + $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark])[0]).text());
                    }


                }
                else
                    if (inCount == 2) {

                    b = $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 2])[0]).text();

                    c = (b / 2);
                    if (c > subCount[wraper]) c = subCount[wraper];

                    var strNumber = $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 3])[0]).text();

                    var Alphabet = strNumber.replace(/[^a-zA-Z]/gi, '');
                    if (parseInt(strNumber) == strNumber && Alphabet.length == 0) {

                        if ($.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 3])[0]).text() > c) {
                            $(document.getElementById("tblMarks").rows[l].cells[totalMark + 3])[0].select();
                            alert('Marks should be less then ' + c + ' you have entered a value ' + $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 3])[0]).text() + ' which is higher then ' + c);
                            document.getElementById("tblMarks").rows[l].cells[totalMark + 3].visited = true;
                            throw new Error('Marks should be less then ' + c + ' you have entered a value ' + $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 3])[0]).text() + ' which is higher then ' + c);
                        }

                        b = a + "," + b;
                        return b;

                    }
                    else {
                        throw new Error("Invalid Mark" + $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 2])[0]).text());
                    }


                }
                else
                    if (inCount == 3) {

                    b = $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 4])[0]).text();
                    c = (b / 2);
                    if (c > subCount[wraper]) c = subCount[wraper];

                    var strNumber = $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 5])[0]).text();
                    var Alphabet = strNumber.replace(/[^a-zA-Z]/gi, '');
                    if (parseInt(strNumber) == strNumber && Alphabet.length == 0) {
                        if ($.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 5])[0]).text() > c) {
                            $(document.getElementById("tblMarks").rows[l].cells[totalMark + 5])[0].select();
                            alert('Marks should be less then ' + c + ' you have entered a value ' + $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 5])[0]).text() + ' which is higher then ' + c);
                            document.getElementById("tblMarks").rows[l].cells[totalMark + 5].visited = true;
                            throw new Error('Marks should be less then ' + c + ' you have entered a value ' + $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 5])[0]).text() + ' which is higher then ' + c);
                        }

                        b = a + "," + b;
                        return b;

                    }
                    else {
                        throw new Error("Invalid Mark" + $.trim($(document.getElementById("tblMarks").rows[l].cells[totalMark + 4])[0]).text());
                    }


                }



            }
        }
    </script>

<uc1:CourseBranchSemester ID="CourseBranchSemester1" runat="server" />
<div id="divLoading" style="display:none" class="divLoading" align="center">
    <img src="../collegeimages/ajax-loader_1.gif" /></div>
<div id="divMarks">
</div>
<div id="divInternalMarks">
</div>
</asp:Content>
