<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeFile="subjectimmarks.aspx.cs" Inherits="Academics_subjectimmarks" Title="Untitled Page" %>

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

            if ($('#ddlBranch').val() == '0' || $('#ddlSemester').val() == '0') {
            }
            else if ($('#ddlExam').val() == '0') {
            }
            else {
                $('#btnShow').click();
            }

            
        }

        function onSubmitClick() {
            $('#divLoading').show();
            Academics_subjectimmarks.ShowInternalMarks(getCourseId(), getBranchId(), getSemesterId(), getSectionId(), $('#ddlExam').find('option:selected').val(), true, true, true, OnShowMarksComplete);
        }

        function OnShowMarksComplete(result) {
            $('#divLoading').hide();
            if (result.value == "SE") {
                window.location = '../login.aspx';
                return;
            }
            $("#divInternalMarks").html(result.value);
            ResizeIFrame();
        }

        function onSaveClick() {
            if (!ValidateAll()) {
                return;
            }

            var totalRows = document.getElementById("tblMarks").all["studchkbox"];
            var count = totalRows.value;
            var colLength = document.getElementById("tblMarks").rows[0].cells.length;
            var studentIds = new Array(count);
            var markss = new Array(count);


            var y = 1;
            while (y <= count) {
                studentIds[y - 1] = "";
                markss[y - 1] = "";
                y += 1;
            } ;

            var p = 2;
            var subCount = new Array(3);
            subCount[0] = (colLength - 7) / 2;
            subCount[1] = (colLength - 9) / 2;
            subCount[2] = (colLength - 11) / 2;



            var inCount = 1;
            var outCount = 7;
            var outCounter = 0;
            var wraper = 0;
            y = 7;
            var z = 0;
            var totalMark = 0;
            var totalMarkNext = outCount + 2;
            while (p <= count + 1) {

                while (y <= colLength - 1 && z <= colLength - 1) {
                    inCount = 1;
                    outCounter = 0;
                    wraper = 0;
                    totalMarkNext = outCount + 2;

                    if (parseFloat($.trim($(document.getElementById("tblMarks").rows[p].cells[y])[0]).text()) >= 0 && $.trim($(document.getElementById("tblMarks").rows[p].cells[y])[0]).text().length > 0) {
                        totalMark = 0;
                        if (y == outCount) {
                            totalMark = parseFloat($.trim($(document.getElementById("tblMarks").rows[p].cells[outCount])[0]).text()) + parseFloat($.trim($(document.getElementById("tblMarks").rows[p].cells[totalMarkNext])[0]).text());
                            outCounter = outCounter + 2;
                            markss[p - 2] = markss[p - 2] + marksCalculation(wraper, inCount, subCount, p - 1, totalMark);
                            wraper = wraper + 1;

                        }

                        if (y < outCount + 1 + outCounter) {
                            marksCalculation(wraper, inCount, subCount, p - 1, totalMark);
                            markss[p - 2] = markss[p - 2] + marksCalculation(wraper, inCount, subCount, p - 1, totalMark);
                            inCount = inCount + 1;
                        }
                        else {
                            outCount = outCount + 2 * (subCount[wraper] + 1);
                            z = outCount - 1;
                            y = outCount;
                            studentIds[p - 2] = document.getElementById("tblMarks").rows[p].cells[0].getAttribute('name');
                        }
                    }
                    else {
                        y = outCount;
                        outCount = outCount + 2 * (subCount[wraper] + 1);
                        z = outCount - 1;
                        studentIds[p - 2] = document.getElementById("tblMarks").rows[p].cells[0].getAttribute('name');
                        p = p - 1;
                    }
                    y = y + 2;
                    z = z + 2;

                }
                outCount = 7;
                y = 7;
                z = 0;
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

            var tableName = document.getElementById("tblMarks").name;

            var titleID = document.getElementById("tblMarks").rows[0].cells[7].getAttribute('name');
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
                window.location = '../login.aspx';
                return;
            }
            alert(result.value);
            onSubmitClick();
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
